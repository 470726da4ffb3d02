/*
 * Plain data holder: an integer Codigo, a Nome typed as Object, and a string Senha.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class FuncionarioLogin
    {
        public Int32 Codigo { get; set; }
        public Object Nome { get; set; }
        public String Senha { get; set; }
    }
}
