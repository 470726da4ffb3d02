/*
 * Describes a filial by Codigo, Nome and Ordem, and displays it as "Codigo - Nome". Equality and
 * hashing use Ordem alone, so two instances with the same Ordem are equal and hash alike.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class Filiais
    {
        /// <summary>
        /// One shared TodasFiliais instance whose Ordem stays at its default 0, so it equals any
        /// Filiais with Ordem 0 and shows fixed text.
        /// </summary>
        public static Filiais Todas { get; } = new TodasFiliais();

        public Int32 Codigo { get; set; }
        public String Nome { get; set; }
        public Int32 Ordem { get; set; }

        public override string ToString()
        {
            return string.Format("{0} - {1}", Codigo, Nome);
        }

        public override bool Equals(object obj)
        {
            // A non-Filiais or null argument falls back to reference equality, which returns
            // false.
            if (obj is Filiais)
                return Ordem.Equals(((Filiais)obj).Ordem);
            else
                return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return Ordem.GetHashCode();
        }

        private class TodasFiliais : Filiais
        {
            public override string ToString()
            {
                return "Todas as Filiais";
            }
        }
    }
}
