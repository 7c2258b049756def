namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Marks the components that hand out views for models.
    /// </summary>
    public interface IController
    {
    }
}
