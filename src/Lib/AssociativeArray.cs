using System.Collections;
using System.Collections.Generic;

namespace Lib
{
	/// <summary>
	/// Maps keys to values. Keys are compared with their own Equals, so reference types such as
	/// TreeNode are compared by reference. foreach goes over the values in the order their keys
	/// were first added; setting a key that is already there keeps its place.
	/// </summary>
	public class AssociativeArray<TKey, TValue> : IEnumerable<TValue>
	{
		List<TKey> m_Keys;
		Dictionary<TKey, TValue> m_Values;

		public AssociativeArray()
		{
			m_Keys = new List<TKey>();
			m_Values = new Dictionary<TKey, TValue>();
		}

		public int Length
		{
			get { return m_Keys.Count; }
		}

		public TValue this[TKey key]
		{
			get { return m_Values[key]; }
			set
			{
				if (m_Values.ContainsKey(key) == false)
				{
					m_Keys.Add(key);
				}
				m_Values[key] = value;
			}
		}

		public void Remove(TKey key)
		{
			if (m_Values.Remove(key))
			{
				m_Keys.Remove(key);
			}
		}

		public void Clear()
		{
			m_Keys.Clear();
			m_Values.Clear();
		}

		public IEnumerator<TValue> GetEnumerator()
		{
			foreach (TKey key in m_Keys)
			{
				yield return m_Values[key];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
