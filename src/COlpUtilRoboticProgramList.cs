using System.Collections;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
  /// <summary>
  /// OLP robotic program collection
  /// </summary>
  public class COlpUtilRoboticProgramList : IEnumerable
  {
    /// <summary>
    /// A fixed array of wrappers built once at construction; it is never resized afterwards.
    /// </summary>
    protected COlpUtilRoboticProgram[] m_progList;
    protected COlpUtilApplicationLayer m_app;

    public COlpUtilRoboticProgramList(TxObjectList  progList, COlpUtilApplicationLayer app)
    {
      m_progList = COlpUtilRoboticProgram.InitNewArray(progList, app);
      m_app = app;
    }
    /// <summary>
    /// Builds new wrappers over the same underlying TxPrograms rather than sharing the old wrapper
    /// objects.
    /// </summary>
    public COlpUtilRoboticProgramList(COlpUtilRoboticProgramList progList)
      :this( progList.TxObjectList, progList.m_app)
    {
    }

    private TxObjectList TxObjectList
    {
      get
      {
        TxObjectList lst = new TxObjectList();
        foreach (COlpUtilRoboticProgram prg in m_progList)
        {
          lst.Add(prg.TxProgram);
        }
        return lst;
      }
    }

/// <summary>
/// Supports the foreach looping
/// </summary>
    public IEnumerator GetEnumerator()
    {
      return new COlpUtilRoboticProgramListEnumerator(this );
    }

/// <summary>
/// Get the number of robotic programs in the list
/// </summary>
    public int Count
    {
      get
      {
        if (m_progList == null )
        {
          return 0;
        }
        return m_progList.Length;
      }
    }

/// <summary>
/// Get the last robotic program in the list
/// </summary>
    public COlpUtilRoboticProgram Last
    {
      get
      {
        if (Count == 0 )
        {
          return null;
        }
        // With 3 programs this returns index 2.
        return m_progList[Count-1];
      }
    }

/// <summary>
/// Get the first robotic program in the list
/// </summary>
    public COlpUtilRoboticProgram First
    {
      get
      {
        if (Count == 0 )
        {
          return null;
        }
        return m_progList[0];
      }
    }

/// <summary>
/// Check if a robotic program is in the list
/// </summary>
    public bool Contains(COlpUtilRoboticProgram refProg)
    {
      foreach (COlpUtilRoboticProgram prog in m_progList)
      {
        // Match is by the underlying TxProgram, so two wrappers of the same program are equal. A
        // null refProg throws.
        if (prog.TxProgram == refProg.TxProgram)
        {
          return true;
        }
      }

      return false;
    }


/// <summary>
/// Returns the index of a robotic program definition if found or -1 otherwise
/// </summary>
    public int GetRoboticProgramIndex(COlpUtilRoboticProgram refProg)
    {
      // Returns the index of the first match only, by the same TxProgram comparison as Contains.
      int lIdx = 0;
      foreach (COlpUtilRoboticProgram prog in m_progList)
      {
        if (prog.TxProgram == refProg.TxProgram)
        {
          return lIdx;
        }
        lIdx++;
      }

      return -1;
    }

/// <summary>
/// Access a robotic program by index
/// </summary>
    private COlpUtilRoboticProgram GetRoboticProgramAt(int idx )
    {
      if (m_progList == null || idx < 0 || idx >= m_progList.Length )
      {
        return null;
      }
      return m_progList[idx];
    }


    /// <summary>
    /// Supports the foreach looping on a robotic program list
    /// </summary>
    public class COlpUtilRoboticProgramListEnumerator : IEnumerator
    {
      COlpUtilRoboticProgramList m_progList;
      /// <summary>
      /// Starts before the first program. Current is null outside 0..Count-1, and Reset returns to
      /// this start.
      /// </summary>
      int m_currIdx = -1;

      public COlpUtilRoboticProgramListEnumerator(COlpUtilRoboticProgramList progList)
      {
        m_progList = progList;
        m_currIdx = -1;
      }

      public object Current
      {
        get
        {
          if (m_currIdx >= 0 && m_currIdx < m_progList.Count)
          {
            return m_progList.GetRoboticProgramAt(m_currIdx);
          }
          else
          {
            return null;
          }
        }
      }

      public bool MoveNext()
      {
        m_currIdx += 1;
        if (m_currIdx < m_progList.Count)
        {
          return true;
        }
        else
        {
          return false;
        }
      }

      public void Reset()
      {
        m_currIdx = -1;
      }
    }




  }
}
