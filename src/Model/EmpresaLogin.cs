/*
 * Plain data holder of three strings and a nullable ExigirSenhaDoDia flag, where null stays
 * distinct from false.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class EmpresaLogin
    {
        public String Nome { get; set; }
        public String Serie { get; set; }
        public String Senha { get; set; }
        public Boolean? ExigirSenhaDoDia { get; set; }
    }
}
