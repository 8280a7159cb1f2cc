// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A downloader that downloads several programs (or robotic paths) at once.</summary>
    public interface ITxRoboticMultipleProgramDownloader : ITxRoboticDownloader
    {
        void Init(TxObjectList roboticPrograms);

        void Download(TxObjectList roboticPaths);
    }
}
