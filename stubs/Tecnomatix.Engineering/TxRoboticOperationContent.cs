// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// What robotic operations and locations hold: their OLP commands, parameters and (for procedures) arguments.
    internal sealed class TxRoboticOperationContent
    {
        private readonly List<TxRoboticCommand> m_commands = new List<TxRoboticCommand>();
        private readonly ArrayList m_parameters = new ArrayList();
        private ArrayList m_arguments = new ArrayList();

        internal TxRoboticOperationReturnType ReturnType = TxRoboticOperationReturnType.VOID;
        internal bool IsMountedWorkpieceOperation;

        internal TxObjectList Commands
        {
            get
            {
                TxObjectList list = new TxObjectList();
                foreach (TxRoboticCommand command in m_commands)
                {
                    list.Add(command);
                }
                return list;
            }
        }

        internal ArrayList Parameters
        {
            get { return new ArrayList(m_parameters); }
        }

        internal ArrayList Arguments
        {
            get { return new ArrayList(m_arguments); }
            set { m_arguments = value == null ? new ArrayList() : new ArrayList(value); }
        }

        internal void AddCommand(TxRoboticCommand command)
        {
            m_commands.Add(command);
            command.Deleted += delegate { m_commands.Remove(command); };
        }

        internal TxRoboticCommand GetCommandAt(int index)
        {
            return index >= 0 && index < m_commands.Count ? m_commands[index] : null;
        }

        /// Moves the command right after the other one (to the front when after is null).
        internal void MoveCommandAfter(TxRoboticCommand command, TxRoboticCommand after)
        {
            if (!m_commands.Remove(command))
            {
                throw new ArgumentException("The command is not held by this operation.");
            }
            m_commands.Insert(after == null ? 0 : m_commands.IndexOf(after) + 1, command);
        }

        internal void DeleteCommands()
        {
            foreach (TxRoboticCommand command in m_commands.ToArray())
            {
                command.Delete();
            }
        }

        internal TxRoboticParam GetParameter(string name)
        {
            foreach (TxRoboticParam param in m_parameters)
            {
                if (param.Type == name)
                {
                    return param;
                }
            }
            return null;
        }

        internal void SetParameter(TxRoboticParam param)
        {
            RemoveParameter(param.Type);
            m_parameters.Add(param);
        }

        internal bool RemoveParameter(string name)
        {
            TxRoboticParam param = GetParameter(name);
            if (param == null)
            {
                return false;
            }
            m_parameters.Remove(param);
            return true;
        }
    }
}
