namespace Melremex.TTU.Data.Config
{
    /// <summary>
    /// The point device's configuration repository.
    /// </summary>
    public interface IRepositoryManager
    {
    }
}
