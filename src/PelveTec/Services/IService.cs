namespace PelveTec.Services
{
    /// <summary>
    /// Marks a class that IServiceLocator can hold.
    /// </summary>
    public interface IService
    {
    }
}
