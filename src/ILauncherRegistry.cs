/// <summary>
/// Registry contract: set up from a path, then read and write values by key.
/// </summary>
public interface ILauncherRegistry
{
    void SetUp(string registryPath);
    string Read(string key);
    void Write(string key, string val);
}
