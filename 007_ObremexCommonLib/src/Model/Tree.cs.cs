using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Obremex.CommonLib.Model
{
	/// <summary>
	/// 对象树，可以通过对象树查询祖先和子孙
	/// </summary>
	public class Tree
	{
		/// <summary>
		/// 递归代理类型，用于遍历树
		/// </summary>
		/// <param name="action"></param>
		/// <param name="tree"></param>
		public delegate void TraverseFunction(string action, Tree tree);

		/// <summary>
		/// 递归代理（这是个可以让用户自定义的函数，在指定的节点返回之前被调用，唯一的缺点是无法判断是否所有子节点都已经调用完毕）
		/// </summary>
		public TraverseFunction Traverse;

		public string Id
		{
			get { return _id; }
			set { _id = value; }
		}
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}
		public List<Tree> Children
		{
			// Returns the live list, so callers reading or changing it bypass the lock and the id
			// table.
			get {  return _children;}
		}


		/// <summary>
		/// Guards only this node's _ht and _children; each child node has its own lock.
		/// </summary>
		protected object _lock = new object();

		/// <summary>
		/// 保存元素的数组
		/// </summary>
		private List<Tree> _children = new List<Tree>();
		/// <summary>
		/// 保存元素的队列
		/// </summary>
		protected Hashtable _ht = new Hashtable();

		private string _id { 
			get; 
			set; 
		}
		private string _name {
			get;
			set;
		}
		private object _value {
			get;
			set;
		}

	

		/// <summary>
		/// 获得序列大小
		/// </summary>
		public int ChildCount
		{
			get
			{
				int nRet = 0;
				lock (_lock)
				{
					nRet = _children.Count;
				}
				return nRet;
			}
		}

		/// <summary>
		/// 添加一个子节点，如果已存在则返回已有节点
		/// </summary>
		/// <param name="id">键</param>
		/// <param name="name">名称</param>
		/// <param name="value">值</param>
		public Tree AddChild(string id, string name, object value)
		{
			if (IsIn(id))
			{
				return GetValue(id);
			}

			Tree node = new Tree();
			node._id = id;
			node._name = name;
			node._value = value;

			lock (_lock)
			{
				// Checked again under the lock: another thread may have added the id meanwhile.
				if (_ht.Contains(id))
				{
					return (Tree)_ht[id];
				}
				_ht.Add(id, node);
				_children.Add(node);
			}

			return node;
		}

		/// <summary>
		/// 判断此KEY是否存在
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool IsIn(string key)
		{
			bool bRet = false;
			lock (_lock)
			{

				bRet = _ht.ContainsKey(key);

			}
			return bRet;

		}

		/// <summary>
		/// 清除树
		/// </summary>
		/// <param name="parent"></param>
		public void Clear(Tree parent=null)
		{
			var node = parent;
			if (parent==null)
			{
				node = this;
			}

			lock (_lock)
			{
				foreach (var it in node.Children)
				{
					// Recursion runs under this node's lock only; descendants are cleared without
					// taking their own locks.
					this.Clear(it);
				}

				// Children are emptied bottom-up, so removed subtrees hold no entries afterwards.
				node._ht.Clear();
				node.Children.Clear();

			}
		}

		/// <summary>
		/// 递归遍历指定节点的所有子孙节点
		/// </summary>
		public void DoTraverse(string action, Tree parent)
		{
			// With no Traverse delegate nothing is visited; a null parent throws.
			if (Traverse == null)
				return;

			// Pre-order walk without locking: the delegate sees a node before its descendants, and
			// changes to a child list during the walk make the enumerator throw.
			foreach (var child in parent._children)
			{
				Traverse(action, child);
				this.DoTraverse(action, child);
			}
		}

		/// <summary>
		/// 删除某个指定KEY的元素
		/// </summary>
		/// <param name="id">指定的key</param>
		public void DeleteChild(string id)
		{
			lock (_lock)
			{
				if (_ht.Contains(id))
				{
					// Removing then breaking at once avoids modifying the list while it is still
					// being enumerated.
					foreach (var it in _children)
					{
						if (it._id == id)
						{
							_children.Remove(it);
							break;
						}
					}
					_ht.Remove(id);

				}
			}
		}

		/// <summary>
		/// 获得某指定KEY的元素
		/// </summary>
		/// <param name="id">指定的key</param>
		/// <returns>返回指定的KEY,如果不存在返回null</returns>
		public Tree GetValue(string id)
		{
			lock (_lock)
			{
				if (_ht.Contains(id))
				{
					return (Tree)_ht[id];
				}
			}
			return null;


		}



	}
}
