/*
 * Holds the display and connection data for one discovered game server. The first constructor
 * merges two sources. The broadcast record gives the IP and REST address, the info response gives
 * the name, colour and icon, and the sink address joins the broadcast IP and the response's sink
 * port with a colon. The second constructor takes ready values.
 */
using Android.Graphics;
using PridaVan.AndroidController.Extensions;
using PridaVan.Ipc.Messages;

namespace PridaVan.AndroidController.BusinessLogic.GameServerList
{
    public class GameServerItem
    {
        public string IpAddress { get; private set; }

        public string GameName { get; private set; }

        public string RestAddress { get; private set; }

        public string SinkAddress { get; private set; }

        public Color Color { get; private set; }

        public Bitmap Icon { get; private set; }

        public GameServerItem(ServerInfoResponse serverInfo, ServerBroadcastDto broadcastDto)
        {
            IpAddress = broadcastDto.IpAddress;
            GameName = serverInfo.GameName;
            RestAddress = broadcastDto.RestAddress;
            SinkAddress = broadcastDto.IpAddress + ":" + serverInfo.SinkPort;
            Color = new Color(serverInfo.R, serverInfo.G, serverInfo.B);
            Icon = serverInfo.Icon.ConvertToBitmap();
        }

        /// <summary>
        /// Icon stays null here; GameServerItemAdapter checks for null before setting an image, so
        /// such items show only their colour.
        /// </summary>
        public GameServerItem(string ipAddress, string gameName, string restAddress, string sinkAddress, Color color)
        {
            IpAddress = ipAddress;
            GameName = gameName;
            RestAddress = restAddress;
            SinkAddress = sinkAddress;
            Color = color;
        }
    }
}
