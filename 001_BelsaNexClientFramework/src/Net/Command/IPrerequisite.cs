/*
 * A condition a queued command waits on; NetCommandQueue skips commands whose IsMet returns false.
 */
using System;

namespace BelsaNex.ClientFramework.Net.Command
{

    public interface IPrerequisite
    {
        bool IsMet();

        void AddListener(EventHandler listener);

        void RemoveListener(EventHandler listener);
    }

}
