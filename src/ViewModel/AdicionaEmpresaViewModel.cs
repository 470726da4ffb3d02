/*
 * View model for a company login form with name, series and password fields. Validar checks the
 * fields locally, posts them with a platform-prefixed device id to "empresa/login", and picks the
 * returned entry whose series matches. If that entry requires a daily password and none has been
 * entered, the first call shows a generated counter password and throws ExigirSenhaDoDiaException.
 * The next call sends both values to the server for checking. EditarEmpresa preloads an existing
 * entry and switches off the local field checks.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

using S9MobileViewApp.Model;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.LocalStorage;
using XLabs.Ioc;
using Xamarin.Forms;

namespace S9MobileViewApp.ViewModel
{
    public class AdicionaEmpresaViewModel : ViewModel
    {
        private readonly RestClientEmpresa rest;
        private readonly EmpresasLocalStorage empresasLocalStorage;
        private readonly IDevice device;

        public string Nome { get; set; }
        public string Serie { get; set; }
        public string Senha { get; set; }
        public string SenhaDoDia { get; set; }
        public string ContraSenha { get; set; }

        public bool Edicao { get; private set; }
        public bool ExigirSenhaDoDia { get; private set; }

        /// <summary>
        /// Captures the six digits between the six leading letters and the optional trailing
        /// letters, so ABCDEF123456 yields the group value 123456.
        /// </summary>
        private readonly Regex regexSerieCompleta = new Regex(@"^([A-Za-z]{6}-?(?<serie>[\d]{6})-?[A-Za-z]{0,4})$");
        private readonly Regex regexSerieValida = new Regex(@"^([\d]{6})$");
        public EmpresaLogin Empresa_Edicao { get; private set; }

        public AdicionaEmpresaViewModel(RestClientEmpresa rest, EmpresasLocalStorage empresasLocalStorage, IDevice device)
        {
            this.rest = rest;
            this.empresasLocalStorage = empresasLocalStorage;
            this.device = device;
        }

        /// <summary>
        /// Setting Edicao makes Validar skip the name and series checks. SenhaDoDia and ContraSenha
        /// are left as they were. The notifications refresh bound views, since the setters raise
        /// none.
        /// </summary>
        public void EditarEmpresa(EmpresaLogin empresa)
        {
            Nome = empresa.Nome;
            Senha = empresa.Senha;
            Serie = empresa.Serie;
            Empresa_Edicao = empresa;
            Edicao = true;

            OnPropertyChanged(nameof(Nome));
            OnPropertyChanged(nameof(Senha));
            OnPropertyChanged(nameof(Serie));
            OnPropertyChanged(nameof(Edicao));
        }

        /// <summary>
        /// Throws S9Exception with a user-facing message on any failed check. Returns the matched
        /// entry only after every check passes.
        /// </summary>
        public async Task<EmpresaLogin> Validar()
        {
            if (!Edicao)
            {
                if (string.IsNullOrWhiteSpace(Nome))
                {
                    throw new S9Exception("O campo nome é obrigatório.");
                }
                else if (Nome.Length > 10)
                {
                    throw new S9Exception("O campo nome deve ter no máximo 10 caracteres.");
                }

                if (string.IsNullOrWhiteSpace(Serie))
                {
                    throw new S9Exception("O campo série é obrigatório.");
                }
                else
                {
                    // Only lengths 12 and 6 can pass. For example, an 8-character series falls
                    // through to the final rejection.
                    if (Serie.Length > 12)
                    {
                        throw new S9Exception("A série tem no máximo 12 caracteres.");
                    }
                    else if (Serie.Length == 12)
                    {
                        var seriematcher = regexSerieCompleta.Match(Serie);
                        if (seriematcher.Success)
                        {
                            // The series is overwritten with its six-digit part, so both the
                            // request and the later match against returned entries use the short
                            // form.
                            Serie = seriematcher.Groups["serie"].Value;
                        }
                        else
                        {
                            throw new S9Exception("Série inválida!");
                        }
                    }
                    else if (Serie.Length == 6)
                    {
                        var seriematcher = regexSerieValida.Match(Serie);

                        if (!seriematcher.Success)
                        {
                            throw new S9Exception("Série inválida!");
                        }
                    }
                    else
                    {
                        throw new S9Exception("Série inválida!");
                    }
                }
            }

            EmpresaLogin[] empresas;
            try
            {
                empresas = await rest.Post<EmpresaLogin[]>("empresa/login", new
                {
                    Nome = Nome,
                    Serie = Serie,
                    Senha = Senha,
                    UUID = GetUUID()
                });
            }
            catch (ErroClienteRestResponse ex)
            {
                // Converts the REST client's error into the same exception type the other
                // validation failures use.
                throw new S9Exception(ex.GetRestAPIException());
            }

            // Plain string equality, so the returned entry must carry the series exactly as sent,
            // including case.
            var empresa = empresas.FirstOrDefault(l => l.Serie == Serie);

            if (empresa == null)
            {
                throw new S9Exception("Nenhuma empresa encontrada.");
            }
            else if (empresa.ExigirSenhaDoDia == true && string.IsNullOrWhiteSpace(SenhaDoDia))
            {
                // Each time this branch runs, a new counter password replaces the previous one.
                // The caller is expected to prompt for SenhaDoDia and then call Validar again,
                // which then takes the server check below.
                ExigirSenhaDoDia = true;
                OnPropertyChanged(nameof(ExigirSenhaDoDia));
                GerarContraSenha();
                throw new ExigirSenhaDoDiaException();
            }
            else if (empresa.ExigirSenhaDoDia == true && !await rest.VerificaSerieInicial(Serie, Senha, GetUUID(), SenhaDoDia, ContraSenha))
            {
                // The daily password is checked by the server against the counter password shown.
                throw new S9Exception("Senha do dia inválida.");
            }
            else 
            {
                // Reached only after the local checks, the match and any daily password check have
                // all succeeded.
                empresasLocalStorage.Accept();
                return empresa;
            }
        }

        private void GerarContraSenha()
        {
            // Next's upper bound is exclusive, so the code always has four digits.
            ContraSenha = (new Random()).Next(1000, 10000).ToString("0000");
            // Notifies by string literal, so renaming the property requires updating this text.
            OnPropertyChanged("ContraSenha");
        }

        private string GetUUID()
        {
            var prefixo = "";

            // Prefixes the device id by platform, so an Android id abc becomes A_abc. Any platform
            // not listed gets N_.
            switch (Device.OS)
            {
                case TargetPlatform.Android:
                    prefixo = "A_";
                    break;
                case TargetPlatform.iOS:
                    prefixo = "I_";
                    break;
                case TargetPlatform.Windows:
                    prefixo = "U_";
                    break;
                default:
                    prefixo = "N_";
                    break;
            }

            return prefixo + device.UUID;
        }
    }
}
