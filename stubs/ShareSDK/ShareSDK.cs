// Stand-in for the ShareSDK plug-in (a share and sign-in service, not rebuilt): ShareContent
// answers the share handler with Success and the shared content, or Fail while the device is
// offline; GetUserInfo answers with the WeChat profile that the host put on the device, or Cancel
// when there is none. MiniJSON.jsonEncode, which the plug-in ships, hands on to LitJson.
using System.Collections;
using LitJson;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo = 1,
        QQ = 24,
        WeChat = 22,
        WeChatMoments = 23,
        WechatPlatform = 997
    }

    public enum ResponseState
    {
        Begin,
        Success,
        Fail,
        Cancel
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        /// <summary>The WeChat account signed in on the device (its profile fields), or null.</summary>
        public static Hashtable weChatAccount;
        /// <summary>Whether the WeChat client is installed on the device.</summary>
        public static bool weChatInstalled = true;

        public EventHandler authHandler;
        public EventHandler shareHandler;
        public EventHandler showUserHandler;
        public EventHandler getFriendsHandler;
        public EventHandler followFriendHandler;

        public bool IsClientValid(PlatformType type)
        {
            return weChatInstalled && (type == PlatformType.WechatPlatform || type == PlatformType.WeChat || type == PlatformType.WeChatMoments);
        }

        public void ShareContent(int reqID, PlatformType type, Hashtable content)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                shareHandler(reqID, ResponseState.Fail, type, new Hashtable { { "error_code", -1 }, { "error_msg", "network unreachable" } });
                return;
            }
            shareHandler(reqID, ResponseState.Success, type, new Hashtable(content));
        }

        public void GetUserInfo(int reqID, PlatformType type)
        {
            if (weChatAccount == null)
                showUserHandler(reqID, ResponseState.Cancel, type, null);
            else if (Application.internetReachability == NetworkReachability.NotReachable)
                showUserHandler(reqID, ResponseState.Fail, type, new Hashtable { { "error_code", -1 }, { "error_msg", "network unreachable" } });
            else
                showUserHandler(reqID, ResponseState.Success, type, new Hashtable(weChatAccount));
        }
    }

    public static class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            return JsonMapper.ToJson(json);
        }
    }
}
