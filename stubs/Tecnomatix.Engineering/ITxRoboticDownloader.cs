// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A controller's program downloader: writes the program files of a program or operation.</summary>
    public interface ITxRoboticDownloader
    {
        void Download(ITxObject programOrOperation, string fullPathFileName, bool bDisplayGeneratedFiles);
    }
}
