/*
 * Base types for a tree whose members can step between siblings. A collection or node exposes its
 * children through an abstract array. Each child keeps a reference to its parent and asks the
 * parent for its own position, and IsFirst, IsLast, Next and Prev are derived from that position.
 * NavNode combines both roles for levels in the middle of the tree.
 */
namespace UserDataNamespace
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	
	public interface INavLeaf<PARENT>
	{
		PARENT Parent { get; }
	}

	public abstract class NavCollection<TYPE,CHILD> : INavColletion<CHILD>, IEnumerable<CHILD> where TYPE : class, INavColletion<CHILD> where CHILD : NavLeaf<CHILD,TYPE>
	{
		protected abstract CHILD[] ChildGroup { get; } 

		public CHILD this [int index]
		{
			get
			{
				// A null array throws IndexOutOfRangeException here, while Length reports 0 and
				// GetIndex reports -1 for the same state.
				GroupInstanceCheck();
				return ChildGroup[index];
			}
		}

		public int Length
		{
			get
			{
				return (ChildGroup == null) ? 0 : ChildGroup.Length;
			}
		}

		public int GetIndex(CHILD lInstance)
		{
			if ( ChildGroup == null)
			{
				return -1;
			}

			// Searches with default equality and returns -1 when the child is absent.
			return Array.IndexOf(ChildGroup, lInstance);
		}

		private void GroupInstanceCheck()
		{
			if (ChildGroup == null)
			{
				throw(new IndexOutOfRangeException());
			}
		}

		public IEnumerator<CHILD> GetEnumerator()
		{
			return new NavCollectionEnum(this);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public class NavCollectionEnum : IEnumerator<CHILD>
		{
			private NavCollection<TYPE,CHILD> m_NavCollection;
			/// <summary>
			/// Starts before the first element; MoveNext advances first and then checks against
			/// Length, so an empty or null array ends at once.
			/// </summary>
			int m_Position = -1;
		
			public NavCollectionEnum(NavCollection<TYPE,CHILD> lNavCollection)
			{
				m_NavCollection = lNavCollection; m_Position = -1;
			}

			public CHILD Current{get { return m_NavCollection[m_Position]; } }

			object IEnumerator.Current {
				get { return m_NavCollection[m_Position]; }
			}

			bool IEnumerator.MoveNext()
			{
				m_Position++;
				return m_Position < m_NavCollection.Length;
			}
			
			void IEnumerator.Reset() { m_Position = -1; }
			
			public void Dispose() { m_NavCollection = null; }
		}
	}
	
	public abstract class NavLeaf<TYPE,PARENT> where TYPE : NavLeaf<TYPE,PARENT> where PARENT : class, INavColletion<TYPE> 
	{
		PARENT m_Parent;
		
		public PARENT Parent   { get { return m_Parent; } }
		public bool   IsFirst   { get { return Index == 0; } }
		public bool   IsLast    { get { return Index == m_Parent.Length-1; } }
		/// <summary>
		/// Example: at Index 2 of 3 children, Next is null and IsLast is true. A leaf missing from
		/// its parent has Index -1, so Next returns the first child and Prev returns null.
		/// </summary>
		public TYPE   Next  { get { return (Index+1 < m_Parent.Length) ? m_Parent[Index+1] : null; } }
		public TYPE   Prev { get { return (Index-1 >= 0 ) ? m_Parent[Index-1] : null; } }
		/// <summary>
		/// Recomputed on each access by searching the parent's array, and SetParent must have been
		/// called first.
		/// </summary>
		public int    Index { get { return m_Parent.GetIndex((TYPE)this); } }

		protected void SetParent(PARENT lParent)
		{
			m_Parent = lParent;
		}
	}
	
	/// <summary>
	/// A middle level that is both a leaf of PARENT and a collection of CHILD, with the same
	/// indexer, lookup and enumeration rules as NavCollection.
	/// </summary>
	public abstract class NavNode<TYPE,PARENT,CHILD> : NavLeaf<TYPE,PARENT>, INavColletion<CHILD>, IEnumerable<CHILD> where TYPE : NavNode<TYPE,PARENT,CHILD> where PARENT : class, INavColletion<TYPE> where CHILD : NavLeaf<CHILD,TYPE> 
	{
		protected abstract CHILD[]  ChildGroup { get; } 

		public CHILD this [int index]
		{
			get
			{
				GroupInstanceCheck();
				return ChildGroup[index];
			}
		}

		public int Length
		{
			get
			{
				return (ChildGroup == null) ? 0 : ChildGroup.Length;
			}
		}

		public int GetIndex(CHILD lInstance)
		{
			if ( ChildGroup == null)
			{
				return -1;
			}

			return Array.IndexOf(ChildGroup, lInstance);
		}

		private void GroupInstanceCheck()
		{
			if (ChildGroup == null)
			{
				throw(new IndexOutOfRangeException());
			}
		}

		public IEnumerator<CHILD> GetEnumerator()
		{
			return new NavNodeEnum(this);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public class NavNodeEnum : IEnumerator<CHILD>
		{
			private NavNode<TYPE,PARENT,CHILD> m_NavNode;
			int m_Position = -1;
		
			public NavNodeEnum(NavNode<TYPE,PARENT,CHILD> lNavNode)
			{
				m_NavNode = lNavNode; m_Position = -1;
			}

			public CHILD Current{get { return m_NavNode[m_Position]; } }

			object IEnumerator.Current {
				get { return m_NavNode[m_Position]; }
			}

			bool IEnumerator.MoveNext()
			{
				m_Position++;
				return m_Position < m_NavNode.Length;
			}
			
			void IEnumerator.Reset() { m_Position = -1; }
			
			public void Dispose() { m_NavNode = null; }
		}
	}
}
