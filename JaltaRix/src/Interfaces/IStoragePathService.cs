namespace JaltaRix.Interfaces;

/// <summary>
/// The platform's storage-path service (the Android head's StoragePathService). It declares no members yet.
/// </summary>
public interface IStoragePathService
{
}
