// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxWeldOperation : TxRoboticPathOperationBase, ITxWeldOperation, ITxWeldLocationOperationCreation
    {
        private ITxGun m_gun;

        public TxWeldOperation(TxOperationCreationData data)
            : base(data)
        {
        }

        /// The weld gun of the operation.
        public ITxGun Gun
        {
            get { return m_gun; }
            set { m_gun = value; }
        }

        public bool CanCreateWeldLocationOperation(TxWeldLocationOperationCreationData data)
        {
            return data != null && data.WeldPointCreationData is TxWeldPointCreationData && IsValid();
        }

        /// Creates the weld point (in the study's manufacturing root) and the weld location projected on it.
        public TxWeldLocationOperation CreateWeldLocationOperation(TxWeldLocationOperationCreationData data)
        {
            if (!CanCreateWeldLocationOperation(data))
            {
                throw new InvalidOperationException("The weld location cannot be created.");
            }
            TxWeldPoint weldPoint = TxApplication.ActiveDocument.MfgRoot.CreateWeldPoint(data.WeldPointCreationData);
            TxWeldLocationOperation location = new TxWeldLocationOperation(data);
            location.WeldPoint = weldPoint;
            return Append(location);
        }
    }
}
