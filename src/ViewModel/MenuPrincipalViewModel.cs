using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// The logged company and employee, as registered at login, for the menus' header.
    /// </summary>
    public class MenuPrincipalViewModel : ViewModel
    {
        public EmpresaLogin Empresa { get; }
        public FuncionarioLogin Funcionario { get; }

        public MenuPrincipalViewModel(EmpresaLogin empresa, FuncionarioLogin funcionario)
        {
            Empresa = empresa;
            Funcionario = funcionario;
        }
    }
}
