// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A Teamcenter process: a compound of Teamcenter operations and processes, each created with its Teamcenter type.
    /// </summary>
    public class TxTcProcess : TxCompoundOperationBase, ITxProcessModelObject
    {
        private readonly TxPlanningCompoundOperation m_planningRepresentation;

        public TxTcProcess(TxTcProcessCreationData data)
            : base(data)
        {
            m_planningRepresentation = new TxPlanningCompoundOperation(this, data == null ? string.Empty : data.TypeName);
        }

        public ITxPlanningObject PlanningRepresentation
        {
            get { return m_planningRepresentation; }
        }

        public bool CanCreateTcProcess(TxTcProcessCreationData data)
        {
            return CanCreate(data);
        }

        public TxTcProcess CreateTcProcess(TxTcProcessCreationData data)
        {
            return Append(new TxTcProcess(data));
        }

        public bool CanCreateTcOperation(TxTcOperationCreationData data)
        {
            return CanCreate(data);
        }

        public TxTcOperation CreateTcOperation(TxTcOperationCreationData data)
        {
            return Append(new TxTcOperation(data));
        }

        public bool CanCreateTcDiscreteOperation(TxTcDiscreteOperationCreationData data)
        {
            return CanCreate(data);
        }

        public TxTcDiscreteOperation CreateTcDiscreteOperation(TxTcDiscreteOperationCreationData data)
        {
            return Append(new TxTcDiscreteOperation(data));
        }

        public bool CanCreateTcContinuousOperation(TxTcContinuousOperationCreationData data)
        {
            return CanCreate(data);
        }

        public TxTcContinuousOperation CreateTcContinuousOperation(TxTcContinuousOperationCreationData data)
        {
            return Append(new TxTcContinuousOperation(data));
        }
    }
}
