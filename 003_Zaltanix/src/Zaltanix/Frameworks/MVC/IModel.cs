namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Marks the data that a controller shows through its views.
    /// </summary>
    public interface IModel
    {
    }
}
