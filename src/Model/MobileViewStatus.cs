/*
 * Holds a last-update time and a Demonstracao flag, both nullable and bindable, whose setters go
 * through the base class's SetProperty.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class MobileViewStatus : BindableBase
    {
        private DateTime? ultima_Atualizacao;
        public DateTime? Ultima_Atualizacao
        {
            get { return ultima_Atualizacao; }
            set { SetProperty(ref ultima_Atualizacao, value); }
        }

        private Boolean? _demonstracao;
        public Boolean? Demonstracao
        {
            get { return _demonstracao; }
            set { SetProperty(ref _demonstracao, value); }
        }
    }
}
