using System;
using System.Collections;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
  /// <summary>
  /// List of command, which is send to the clipboard and can be pasted to all robots
  /// </summary>
  [Serializable]
  internal class COlpUtilRoboticCommandList : ITxClipboardData, IEnumerable
  {
    /// <summary>
    /// The list goes to the clipboard through serialization. m_app is not serialized, so after
    /// pasting it stays null until SetApplicationLayer sets it here and on every command.
    /// </summary>
    protected COlpUtilRoboticCommand[] m_cmdList; 
    [NonSerialized]
    protected COlpUtilApplicationLayer m_app;

    public COlpUtilRoboticCommandList( ArrayList cmdList, COlpUtilApplicationLayer app)
    {
      m_cmdList = COlpUtilRoboticCommand.InitNewArray(cmdList);
      m_app = app;
    }

    public System.Collections.IEnumerator GetEnumerator()
    {
      return new COlpUtilRoboticCommandListEnumerator(this );
    }

    internal void SetApplicationLayer(COlpUtilApplicationLayer app  )
    {
      m_app = app;
      foreach (COlpUtilRoboticCommand cmd in m_cmdList)
      {
        cmd.SetApplicationLayer(app);
      }
    }
/// <summary>
/// Get number of commands in the list
/// </summary>
    private int CommandsCount
    {
      get
      {
        if (m_cmdList == null )
        {
          return 0;
        }
        return m_cmdList.Length;
      }
    }

/// <summary>
/// Access a specific command by its index in the lsit
/// </summary>
    private COlpUtilRoboticCommand GetCommandAt(int idx )
    {
      if (m_cmdList == null || idx < 0 || idx >= m_cmdList.Length )
      {
        return null;
      }
      return m_cmdList[idx];
    }



    /// <summary>
    /// Supports the foreach looping on a command list
    /// </summary>
    public class COlpUtilRoboticCommandListEnumerator  : IEnumerator
    {
      COlpUtilRoboticCommandList m_cmdList;
      /// <summary>
      /// Starts before the first command. Current is null outside the valid range, and changes to
      /// the list are not detected.
      /// </summary>
      int m_currIdx = -1;

      public COlpUtilRoboticCommandListEnumerator(COlpUtilRoboticCommandList cmdList)
      {
        m_cmdList = cmdList;
        m_currIdx = -1;
      }

      public object Current
      {
        get
        {
          if (m_currIdx >= 0 && m_currIdx < m_cmdList.CommandsCount)
          {
            return m_cmdList.GetCommandAt(m_currIdx);
          }
          else
          {
            return null;
          }
        }
      }

      public bool MoveNext()
      {
        // The index keeps growing past the end; only Reset brings it back to -1.
        m_currIdx += 1;
        if (m_currIdx < m_cmdList.CommandsCount)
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
