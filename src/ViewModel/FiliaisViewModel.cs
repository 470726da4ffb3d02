using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Base of the reports filtered by branch: Filiais ("Todas as Filiais" first), loaded once, and Filial.
    /// </summary>
    public abstract class FiliaisViewModel : ViewModel
    {
        protected readonly RestClient rest;

        protected FiliaisViewModel(RestClient rest)
        {
            this.rest = rest;
        }

        private IEnumerable<Filiais> filiais;
        public IEnumerable<Filiais> Filiais
        {
            get { return filiais; }
            private set { SetProperty(ref filiais, value); }
        }

        private Filiais filial = Model.Filiais.Todas;
        public Filiais Filial
        {
            get { return filial; }
            set { SetProperty(ref filial, value); }
        }

        /// <summary>
        /// Loads the branches the first time.
        /// </summary>
        protected async Task CarregarFiliais(CancellationToken cancellationToken)
        {
            if (Filiais != null)
                return;
            Filiais = new[] { Model.Filiais.Todas }.Concat(await rest.GetFiliais(cancellationToken)).ToList();
        }
    }

    /// <summary>
    /// A report by branch over a period: the current week by default, Sunday to the next Sunday
    /// (DataFinal exclusive); the Hoje pages set both dates to today.
    /// </summary>
    public abstract class PeriodoViewModel : FiliaisViewModel
    {
        protected PeriodoViewModel(RestClient rest) : base(rest)
        {
            DataInicio = DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek);
            DataFinal = DataInicio.AddDays(7);
        }

        private DateTime dataInicio;
        public DateTime DataInicio
        {
            get { return dataInicio; }
            set { SetProperty(ref dataInicio, value); }
        }

        private DateTime dataFinal;
        public DateTime DataFinal
        {
            get { return dataFinal; }
            set { SetProperty(ref dataFinal, value); }
        }
    }
}
