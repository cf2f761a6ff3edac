using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace CalviLor
{
	public class ParseUtil
	{
		/// <summary>
		/// One "name = value" line per public field of the packet, in declaration order; list and
		/// array fields print their elements separated by spaces.
		/// </summary>
		public static string[] Print(object packet)
		{
			List<string> lines = new List<string>();
			foreach (FieldInfo field in packet.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = field.GetValue(packet);
				string text;
				if (value is IEnumerable && !(value is string))
				{
					List<string> items = new List<string>();
					foreach (object item in (IEnumerable)value)
					{
						items.Add(item.ToString());
					}
					text = string.Join(" ", items.ToArray());
				}
				else
				{
					text = (value == null) ? "null" : value.ToString();
				}
				lines.Add(string.Format("{0} = {1}", field.Name, text));
			}
			return lines.ToArray();
		}
	}
}
