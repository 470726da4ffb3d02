namespace S9MobileViewApp
{
    /// <summary>
    /// Row heights read by the list templates: phone and tablet.
    /// </summary>
    public static class GlobalStatics
    {
        public const double TemplateCelularItem = 50;
        public const double TemplateTabletItem = 70;
    }
}
