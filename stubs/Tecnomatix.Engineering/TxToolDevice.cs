// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A tool device (gun, gripper): a device with a TCP frame.
    /// </summary>
    public abstract class TxToolDevice : TxDevice, ITxTool
    {
        private readonly TxFrame m_tcpf;

        protected TxToolDevice(string name)
            : base(name)
        {
            m_tcpf = new TxFrame(name + "_TCPF");
            AddObject(m_tcpf);
            m_tcpf.AttachTo(this);
        }

        public TxFrame TCPF
        {
            get { return m_tcpf; }
        }
    }
}
