// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// The common state of the compound operations of the stand-in: they create operations and links in them.
    public abstract class TxCompoundOperationBase : TxOperationBase, ITxOperationCreation
    {
        protected TxCompoundOperationBase(TxObjectCreationData data)
            : base(data)
        {
        }

        /// The links between the children of this compound.
        public TxObjectList ChildLinks
        {
            get { return TxOperationLink.LinksUnder(this); }
        }

        public bool CanCreateLink(TxOperationLinkCreationData data)
        {
            return IsValid() && TxOperationLink.CanLink(data);
        }

        public TxOperationLink CreateLink(TxOperationLinkCreationData data)
        {
            if (!CanCreateLink(data))
            {
                throw new InvalidOperationException("The operations cannot be linked.");
            }
            return new TxOperationLink(data);
        }

        public bool CanCreateCompoundOperation(TxCompoundOperationCreationData data)
        {
            return CanCreate(data);
        }

        public TxCompoundOperation CreateCompoundOperation(TxCompoundOperationCreationData data)
        {
            return Append(new TxCompoundOperation(data));
        }

        public bool CanCreateContinuousRoboticOperation(TxContinuousRoboticOperationCreationData data)
        {
            return CanCreate(data);
        }

        public TxContinuousRoboticOperation CreateContinuousRoboticOperation(TxContinuousRoboticOperationCreationData data)
        {
            return Append(new TxContinuousRoboticOperation(data));
        }

        public bool CanCreateWeldOperation(TxWeldOperationCreationData data)
        {
            return CanCreate(data);
        }

        public TxWeldOperation CreateWeldOperation(TxWeldOperationCreationData data)
        {
            return Append(new TxWeldOperation(data));
        }

        public bool CanCreateGenericRoboticOperation(TxGenericRoboticOperationCreationData data)
        {
            return CanCreate(data);
        }

        public TxGenericRoboticOperation CreateGenericRoboticOperation(TxGenericRoboticOperationCreationData data)
        {
            return Append(new TxGenericRoboticOperation(data));
        }

        public bool CanCreateSynchronizedRoboticOperation(TxSynchronizedRoboticOperationCreationData data)
        {
            return CanCreate(data);
        }

        public TxSynchronizedRoboticOperation CreateSynchronizedRoboticOperation(TxSynchronizedRoboticOperationCreationData data)
        {
            return Append(new TxSynchronizedRoboticOperation(data));
        }

        public bool CanCreateCooperativeRoboticOperation(TxCooperativeRoboticOperationCreationData data)
        {
            return CanCreate(data);
        }

        public TxCooperativeRoboticOperation CreateCooperativeRoboticOperation(TxCooperativeRoboticOperationCreationData data)
        {
            return Append(new TxCooperativeRoboticOperation(data));
        }

        protected bool CanCreate(TxObjectCreationData data)
        {
            return data != null && IsValid();
        }
    }
}
