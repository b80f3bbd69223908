/*
 * Sets up the connection described by the configured ConnectToInfo: the initializer builds a
 * LoginService from it, stores that as the shared ConnectService instance and adds it to the
 * thread pool.
 */
namespace TorvoZa.WorldService.InternalNetwork.Connect
{
    using TorvoZa.Networking.Connection;
    using TorvoZa.WorldService.Config;

    [ServerModule(ServerType.WorldServer, (InitializationStage)(-1))]
    public class LoginService : ConnectService<LoginSession>
    {
        public LoginService(TorvoZa.Utils.Config.Section.Network.ConnectInfo Info)
            : base(Info)
        {

        }

        [InitializerMethod]
        public static bool InitialLoginService()
        {
            ConnectService<LoginSession>.Instance = new LoginService(WorldConfiguration.Instance.ConnectToInfo);
            ThreadPool.AddObject(ConnectService<LoginSession>.Instance);
            return true;
        }
    }
}
