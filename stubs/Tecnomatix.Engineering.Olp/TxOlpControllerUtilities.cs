// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Reflection;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>
    /// Finds the classes of the loaded robot controller packages: a class implementing an interface and marked with an
    /// attribute whose named property holds the controller name.
    /// </summary>
    public class TxOlpControllerUtilities
    {
        private ControllerSimulationMode m_simulationMode = ControllerSimulationMode.Standard_mode;
        private bool m_bIsInAutoTestMode;

        public ControllerSimulationMode SimulationMode
        {
            get { return m_simulationMode; }
            set { m_simulationMode = value; }
        }

        public bool IsInAutoTestMode
        {
            get { return m_bIsInAutoTestMode; }
            set { m_bIsInAutoTestMode = value; }
        }

        /// <summary>A new instance of the controller's class implementing the interface; null if no loaded class fits.</summary>
        public object GetInterfaceImplementationFromController(string controllerName, Type interfaceType, Type attributeType, string attributePropertyName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type == null || type.IsAbstract || !interfaceType.IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                    {
                        continue;
                    }
                    foreach (object attribute in type.GetCustomAttributes(attributeType, false))
                    {
                        PropertyInfo property = attributeType.GetProperty(attributePropertyName);
                        if (property != null && string.Equals(property.GetValue(attribute, null) as string, controllerName, StringComparison.Ordinal))
                        {
                            return Activator.CreateInstance(type);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>The controller's customization folder; empty when it has none.</summary>
        public string GetCustomizationPath(ITxRobotController controller)
        {
            return string.Empty;
        }
    }
}
