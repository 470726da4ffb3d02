/*
 * Holds only a string Nome and has no behavior of its own.
 */
using S9MobileViewApp.Model;
using System;

namespace S9MobileViewApp.Model
{
    public class Funcionarios
    {
        public String Nome { get; set; }
    }
}
