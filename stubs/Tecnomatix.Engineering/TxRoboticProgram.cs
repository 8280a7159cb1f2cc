// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    public class TxRoboticProgram : TxObjectBase, ITxRoboticProgram
    {
        private readonly List<ITxRoboticProgramElement> m_elements = new List<ITxRoboticProgramElement>();
        private readonly ITxRobot m_robot;

        public TxRoboticProgram(TxRoboticProgramCreationData data)
            : base(data.Name)
        {
            m_robot = data.Robot;
            // a program created for a robot belongs to it
            if (m_robot is TxRobot)
            {
                ((TxRobot)m_robot).AddRoboticProgram(this);
            }
        }

        /// The robot that runs the program.
        public ITxRobot Robot
        {
            get { return m_robot; }
        }

        public TxObjectList GetDirectChildElements(ITxTypeFilter filter)
        {
            m_elements.RemoveAll(e => !e.IsValid());
            TxObjectList list = new TxObjectList();
            foreach (ITxRoboticProgramElement element in m_elements)
            {
                if (filter == null || filter.DoesPassFilter(element))
                {
                    list.Add(element);
                }
            }
            return list;
        }

        public bool CanAddElement(ITxRoboticProgramElement element)
        {
            return element != null && element.IsValid() && !m_elements.Contains(element);
        }

        public void AddElement(ITxRoboticProgramElement element)
        {
            if (!CanAddElement(element))
            {
                throw new InvalidOperationException("The element cannot be added to the program.");
            }
            m_elements.Add(element);
        }

        public bool CanMoveElementAfter(ITxRoboticProgramElement element, ITxRoboticProgramElement after)
        {
            return element != null && m_elements.Contains(element) && (after == null || m_elements.Contains(after)) && element != after;
        }

        /// Moves the element right after the other one (to the front when after is null).
        public void MoveElementAfter(ITxRoboticProgramElement element, ITxRoboticProgramElement after)
        {
            if (!CanMoveElementAfter(element, after))
            {
                throw new InvalidOperationException("The element cannot be moved.");
            }
            m_elements.Remove(element);
            m_elements.Insert(after == null ? 0 : m_elements.IndexOf(after) + 1, element);
        }

        public void RemoveElement(ITxRoboticProgramElement element)
        {
            m_elements.Remove(element);
        }

        /// The 1-based position of the element in the program; 0 if it is not in it.
        public int GetElementNumber(ITxRoboticProgramElement element)
        {
            return m_elements.IndexOf(element) + 1;
        }
    }
}
