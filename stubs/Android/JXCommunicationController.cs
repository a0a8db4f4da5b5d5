// Stand-in for the Java class com.vallanix.media.JXCommunicationController (the vendor's channel to the TV launcher that
// opened the app, not available here). GlobalGameConfig.GetEntranceInfo is its caller, in the launch's AfterProtocol:
// it takes the static Instance(), registers its OnReceiverListener with Start and reads GetOpenParams(). Here the app
// is always opened plainly from the launcher, so there are no open parameters ("{}", which the game skips) and the
// listener is never called.
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.vallanix.media.JXCommunicationController")]
    public class JXCommunicationController
    {
        static readonly JXCommunicationController instance = new JXCommunicationController();
        public static JXCommunicationController Instance() { return instance; }

        public void Start(AndroidJavaProxy listener) { }

        /// <summary>The launcher's open parameters as JSON (mode, functionId, danceId); "{}" = none.</summary>
        public string GetOpenParams() { return "{}"; }
    }
}
