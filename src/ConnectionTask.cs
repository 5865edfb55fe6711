/*
 * Base class for request tasks: Run calls the overridable Init to fill apis, then passes that
 * array to APIClient.RegistAPI.
 */
using Lorroren.Http;

public abstract class ConnectionTask
{
    protected APIRequest[] apis;

    protected ConnectionTask()
    {
    }

    public virtual void Init()
    {
        apis = null;
        UnityEngine.Debug.LogWarning ("Override Init Method!");
    }

    public virtual void Run()
    {
        Init();
        APIClient.RegistAPI(apis);
    }

    public virtual bool IsWorking { get { return APIClient.IsWorking; } }
}
