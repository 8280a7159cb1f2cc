// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A downloader that can send the programs of robotic paths to the robot's virtual robot controller (VRC).
    /// </summary>
    public interface ITxVRCDownloader
    {
        bool CanDownloadToVrc(ITxObject obj);

        bool DownloadToVrc(TxObjectList roboticPaths);
    }
}
