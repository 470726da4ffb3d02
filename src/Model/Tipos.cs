/*
 * Defines a small set of selectable kinds. Each is a Tipos subclass whose constructor fixes a
 * Codigo string and whose ToString gives its display text. Equality and hashing go through Codigo
 * only, so any two instances of the same subclass match as keys or list entries. The two account
 * kinds also accept a custom display text, which changes ToString but not equality.
 */
using System;
using static S9MobileViewApp.Model.Financeiro_Contas;

namespace S9MobileViewApp.Model
{
    public abstract class Tipos
    {
        public String Codigo
        {
            // Only subclasses can assign Codigo, and each subclass here sets it in its
            // parameterless constructor.
            get; protected set;
        }

        public override bool Equals(object obj)
        {
            // A non-Tipos or null argument falls back to reference equality, so such comparisons
            // return false.
            if (obj is Tipos)
                return Codigo.Equals(((Tipos)obj).Codigo);
            else
                return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return Codigo.GetHashCode();
        }
    }

    public class ClasseTipos : Tipos
    {
        public ClasseTipos()
        {
            this.Codigo = "classe";
        }

        public override string ToString()
        {
            return "Classe";
        }
    }

    public class SubclasseTipos : Tipos
    {
        public SubclasseTipos()
        {
            this.Codigo = "subclasse";
        }
        public override string ToString()
        {
            return "Subclasse";
        }
    }

    public class GrupoTipos : Tipos
    {
        public GrupoTipos()
        {
            this.Codigo = "grupo";
        }
        public override string ToString()
        {
            return "Grupo";
        }
    }

    public class FamiliaTipos : Tipos
    {
        public FamiliaTipos()
        {
            this.Codigo = "familia";
        }
        public override string ToString()
        {
            return "Família";
        }
    }

    public class ContasAPagarTipos : Tipos
    {
        private String _Texto = "A Pagar";

        public ContasAPagarTipos()
        {
            this.Codigo = "pagar";
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so Codigo stays "pagar" and only the
        /// display text changes; new ContasAPagarTipos("X") still equals new ContasAPagarTipos().
        /// </summary>
        public ContasAPagarTipos(string Texto) : this()
        {
            _Texto = Texto;
        }

        public override String ToString()
        {
            return _Texto;
        }
    }

    public class ContasAReceberTipos : Tipos
    {
        private String _Texto = "A Receber";

        public ContasAReceberTipos()
        {
            this.Codigo = "receber";
        }

        /// <summary>
        /// Also chains first, so Codigo stays "receber" whatever text is passed.
        /// </summary>
        public ContasAReceberTipos(string Texto) : this()
        {
            _Texto = Texto;
        }

        public override string ToString()
        {
            return _Texto;
        }
    }
}
