using System.Collections.Generic;

namespace Lib
{
	/// <summary>
	/// An array that grows at its end: setting the item at index Length appends it. The explicit
	/// conversion to T[] gives just the items in use.
	/// </summary>
	public class DynamicArray<T>
	{
		List<T> m_Items;

		public DynamicArray()
		{
			m_Items = new List<T>();
		}

		public int Length
		{
			get { return m_Items.Count; }
		}

		public T this[int index]
		{
			get { return m_Items[index]; }
			set
			{
				if (index == m_Items.Count)
				{
					m_Items.Add(value);
				}
				else
				{
					m_Items[index] = value;
				}
			}
		}

		public void Clear()
		{
			m_Items.Clear();
		}

		public static explicit operator T[](DynamicArray<T> array)
		{
			return array.m_Items.ToArray();
		}
	}
}
