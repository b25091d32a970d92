/*
 * Service contract for loading a typed object from a file path.
 */
using PelveTec.Services;

public interface IDataLoader : IService
{
    T Load<T>(string filePath);
}
