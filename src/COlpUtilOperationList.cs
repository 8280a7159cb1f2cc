/*
 * Holds a fixed array of operation wrappers built once from an engineering object list and exposes
 * indexed lookup, search and a hand-written enumerator over it. Matching by Contains and
 * GetOperationIndex compares the wrapped engineering operations rather than wrapper instances,
 * while GetOperationByName compares names. The copy constructor rebuilds the engineering list and
 * re-wraps it, so wrappers can come from the operation cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
  public class COlpUtilOperationList : IEnumerable
  {

    protected COlpUtilOperation[] m_opList;
    protected COlpUtilApplicationLayer m_app;

    public COlpUtilOperationList(TxObjectList opList, COlpUtilApplicationLayer app)
    {
      // Entries may be null where an item of opList was not an operation.
      m_opList = COlpUtilOperation.InitNewArray(opList, app);
      m_app = app;
    }
    public COlpUtilOperationList(COlpUtilOperationList opList)
      : this(opList.TxObjectList,opList.m_app)
    {

    }

    private TxObjectList TxObjectList
    {
      get
      {
          // A new list on each read, in the order of m_opList.
          TxObjectList objList = new TxObjectList();

          foreach (COlpUtilOperation op in m_opList)
          {
            objList.Add(op.TxOperation);
          }

          return objList;
      }
    }

    #region IEnumerable Members

    public System.Collections.IEnumerator GetEnumerator()
    {
      return new COlpUtilOperationListEnumerator(this);
    }

    public class COlpUtilOperationListEnumerator : IEnumerator
    {
      /// <summary>
      /// Starts before the first item, so MoveNext must be called before Current is valid.
      /// </summary>
      private int m_currIdx = -1;
      private COlpUtilOperationList m_opList;

      public COlpUtilOperationListEnumerator(COlpUtilOperationList opList)
      {
        m_opList = opList;
        m_currIdx = -1;
      }

      #region IEnumerator Members

      public Object Current
      {
        get
        {
          // Outside the range, including before the first MoveNext and after the last item,
          // Current is null instead of throwing.
          if (m_currIdx >= 0 && m_currIdx < m_opList.Count)
          {
            return (m_opList.GetOperationAt(m_currIdx));
          }
          return (null);
        }
      }

      public bool MoveNext()
      {
        m_currIdx++;

        if (m_currIdx < m_opList.Count)
        {
          return (true);
        }
        return (false);
      }

      public void Reset()
      {
        m_currIdx = -1;
      }

      #endregion
    }

    #endregion

    public int Count
    {
      get
      {
        // A null array counts as empty, so First and Last return null rather than throwing.
        if (m_opList == null)
        {
          return (0);
        }
        return (m_opList.Length);
      }
    }

    public COlpUtilOperation Last
    {
      get
      {
        if (this.Count == 0)
          return (null);
        return (m_opList[this.Count - 1]);
      }
    }


    public COlpUtilOperation First
    {
      get
      {
        if (this.Count == 0)
          return (null);
        return (m_opList[0]);
      }
    }


    public bool Contains(COlpUtilOperation refOp)
    {
      foreach (COlpUtilOperation op in m_opList)
      {
        if (op.TxOperation == refOp.TxOperation)
        {
          return (true);
        }
      }
      return (false);
    }

    public int GetOperationIndex(COlpUtilOperation refOp)
    {
      // Returns the position of the first entry wrapping the same engineering operation, or -1 if
      // none does.
      int iIdx = 0;
      foreach (COlpUtilOperation op in m_opList)
      {
        if (op.TxOperation == refOp.TxOperation)
        {
          return (iIdx);
        }
        iIdx++;
      }
      return (-1);
    }

    public COlpUtilOperation GetOperationByName(string opName)
    {
      foreach (COlpUtilOperation op in m_opList)
      {
        if (op.Name == opName)
        {
          return (op);
        }
      }
      // not found
      return (null);
    }


    // Swap
    public void SwapOperations(COlpUtilOperation op1, COlpUtilOperation op2)
    {
      int op1Idx = GetOperationIndex(op1);
      int op2Idx = GetOperationIndex(op2);

      // operation duplicate
      COlpUtilOperation op1Clone = COlpUtilOperation.DuplicateOperation(op1);
      m_opList[op1Idx] = op2;
      m_opList[op2Idx] = op1Clone;
    }


    private COlpUtilOperation GetOperationAt(int idx)
    {
      if ((m_opList == null) || (idx < 0) || (idx >= m_opList.Length))
      {
        return (null);
      }
      return (m_opList[idx]);
    }

  }
}
