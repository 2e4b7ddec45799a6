// Stands in for the Mono runtime's Hashtable, which Unity runs the scripts on: it lists its entries slot by slot, from the first, a key's slot following its hash code, so that the small ids the master data keys its tables by come in ascending order, where .NET lists them from the last slot down. Here the entries are listed in ascending order of their keys' hash codes.
extern alias bcl;

using System.Collections.Generic;
using System.Linq;

namespace System.Collections
{
	public class Hashtable : bcl::System.Collections.Hashtable, IEnumerable
	{
		// The entries in slot order, made again after a change.
		DictionaryEntry[] m_ordered;

		DictionaryEntry[] Ordered()
		{
			if (m_ordered == null)
			{
				List<DictionaryEntry> entries = new List<DictionaryEntry>(Count);
				IDictionaryEnumerator e = base.GetEnumerator();
				while (e.MoveNext())
				{
					entries.Add(e.Entry);
				}
				m_ordered = entries.OrderBy(entry => entry.Key.GetHashCode() & int.MaxValue).ToArray();
			}
			return m_ordered;
		}

		public override object this[object key]
		{
			get { return base[key]; }
			set
			{
				base[key] = value;
				m_ordered = null;
			}
		}

		public override void Add(object key, object value)
		{
			base.Add(key, value);
			m_ordered = null;
		}

		public override void Remove(object key)
		{
			base.Remove(key);
			m_ordered = null;
		}

		public override void Clear()
		{
			base.Clear();
			m_ordered = null;
		}

		public override ICollection Keys
		{
			get { return Ordered().Select(entry => entry.Key).ToArray(); }
		}

		public override ICollection Values
		{
			get { return Ordered().Select(entry => entry.Value).ToArray(); }
		}

		public override void CopyTo(Array array, int arrayIndex)
		{
			Ordered().CopyTo(array, arrayIndex);
		}

		public override IDictionaryEnumerator GetEnumerator()
		{
			return new Enumerator(Ordered());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		class Enumerator : IDictionaryEnumerator
		{
			readonly DictionaryEntry[] m_entries;
			int m_index = -1;

			public Enumerator(DictionaryEntry[] entries)
			{
				m_entries = entries;
			}

			public DictionaryEntry Entry
			{
				get { return m_entries[m_index]; }
			}

			public object Key
			{
				get { return Entry.Key; }
			}

			public object Value
			{
				get { return Entry.Value; }
			}

			public object Current
			{
				get { return Entry; }
			}

			public bool MoveNext()
			{
				return ++m_index < m_entries.Length;
			}

			public void Reset()
			{
				m_index = -1;
			}
		}
	}
}
