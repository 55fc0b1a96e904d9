using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Obremex.CommonLib.Model
{
	/// <summary>
	/// Kept in both _q for order and _ht for lookup; the two always hold the same items.
	/// </summary>
	class SmartListData<T>
	{
		public string key;
		public T data;
		public string group;
		public SmartListData()
		{
			key = "";
			data = default(T);
			group = "";
		}

	};

	/// <summary>
	/// 一种带分组的线程安全的字典列表
	/// </summary>
	public class SmartList<T>
	{
		protected object _lock = new object();

		/// <summary>
		/// 保存元素的队列 
		/// </summary>
		private List<SmartListData<T>> _q = new List<SmartListData<T>>();
		/// <summary>
		/// 保存元素的队列
		/// </summary>
		protected Hashtable _ht = new Hashtable();

		/// <summary>
		/// 获得序列大小
		/// </summary>
		public int Count
		{
			get
			{
				int nRet = 0;
				lock (_lock)
				{
					nRet = _q.Count;
				}
				return nRet;
			}
		}

		/// <summary>
		/// 插入一对key和value
		/// </summary>
		/// <param name="key">键</param>
		/// <param name="data">值</param>
		/// <param name="groupFill">组名</param>
		public void Add(string key, T data, string groupFill = "new")
		{
			// Duplicate keys are silently ignored and the first item's data and group are kept;
			// the check is made under the same lock as the insert.
			lock (_lock)
			{
				if (IsIn(key))
					return;
				SmartListData<T> item = new SmartListData<T>();
				item.key = key;
				item.data = data;
				item.group = groupFill;
				_q.Add(item);
				_ht.Add(key, item);
			}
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
		/// 删除所有元素
		/// </summary>
		public void Clear()
		{
			lock (_lock)
			{
				_ht.Clear();
				_q.Clear();
			}





		}

		/// <summary>
		/// 删除某个指定KEY的元素
		/// </summary>
		/// <param name="key">指定的key</param>
		public void Delete(string key)
		{
			lock (_lock)
			{
				if (_ht.Contains(key))
				{
					SmartListData<T> item = (SmartListData<T>)_ht[key];
					// List removal is by reference, matching the same object stored in _ht, and
					// costs a linear scan.
					_q.Remove(item);
					_ht.Remove(key);

				}
			}
		}

		/// <summary>
		/// 获得某指定KEY的元素
		/// </summary>
		/// <param name="key">指定的key</param>
		/// <returns>返回指定的KEY,如果不存在返回null</returns>
		public T GetValue(string key)
		{
			lock (_lock)
			{
				if (_ht.Contains(key))
				{
					return ((SmartListData<T>)_ht[key]).data;
				}
			}
			return default(T);


		}

		/// <summary>
		/// 获得某指定Index的元素
		/// </summary>
		/// <param name="index">指定的序号</param>
		/// <returns>返回指定序号的元素,如果不存在返回默认值</returns>
		public T GetValue(int index)
		{
			lock (_lock)
			{
				// A negative index passes this check and makes the list indexer throw; only
				// indexes past the end give the default.
				if (index < _q.Count)
				{
					return _q[index].data;
				}
			}
			return default(T);

		}

		//第二种数据结构（可以实现分组）
		/// <summary>
		/// 通过分组获取数据
		/// </summary>
		/// <param name="group"></param>
		/// <returns></returns>
		public List<T> GetValueByGroup(string group = "new")
		{
			// Returns a new list of data values, so callers can change it without holding the
			// lock.
			List<T> lstRet = new List<T>();
			lock (_lock)
			{
				foreach (var it in _q)
				{
					bool bIsFind = false;

					// A null or empty group returns every item, in insertion order.
					if (string.IsNullOrEmpty(group))
						bIsFind = true;
					else if (group == it.group)//组名符合条件
						bIsFind = true;

					if (bIsFind)
						lstRet.Add(it.data);
				}

			}

			return lstRet;

		}



	}
}
