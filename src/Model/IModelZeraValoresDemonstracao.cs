namespace S9MobileViewApp.Model
{
    /// <summary>
    /// A model whose amounts are masked when the company is in demonstration mode.
    /// </summary>
    public interface IModelZeraValoresDemonstracao
    {
        void Zerar();
    }
}
