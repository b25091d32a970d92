/*
 * Service contract for loading and saving typed values by variable name.
 */
using PelveTec.Services;

public interface IUserDataLoader : IService
{
    T Load<T>(string varName);
    void Save<T>(string varName, T obj);
}
