// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tecnomatix.Engineering.Ui
{
    /// <summary>Values a form keeps between its openings, stored under the form's type and a key.</summary>
    public static class TxFormSettings
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static void StoreFormValue(Form form, string key, object value)
        {
            s_values[GetFullKey(form, key)] = value;
        }

        /// <summary>Gives the stored value, or null when none was stored.</summary>
        public static void RestoreFormValue(Form form, string key, out object value)
        {
            if (!s_values.TryGetValue(GetFullKey(form, key), out value))
            {
                value = null;
            }
        }

        private static string GetFullKey(Form form, string key)
        {
            return form.GetType().FullName + "/" + key;
        }
    }
}
