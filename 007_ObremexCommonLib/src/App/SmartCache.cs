/*
 * Provides two lock-guarded queues. SmartCache<T> keeps entries in arrival order in a queue and
 * also indexes the same entry objects by key in a hashtable, each tagged with a group. New keys
 * are appended, existing keys are ignored, and the oldest entry is evicted when Limit would be
 * exceeded. Dequeue removes entries from the front, while GetValueByGroup reads matching entries
 * in place and retags them, so with its defaults each "new" entry is returned once. DataQuque<T>
 * is a Queue<T> with a capped enqueue and a batch dequeue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Obremex.CommonLib.App
{
    //智能缓存
    internal class SmartCacheData<T>
    {
        public string key;
        public T data;
        public string group;
        public SmartCacheData()
        {
            this.key = "";
            this.data = default(T);
            this.group = "";
        }
    }
    public class SmartCache<T>
    {
        protected object _lock = new object();
        protected int _limit = -1; //缓存大小,如果<0则表示不限大小
        Queue<SmartCacheData<T>> _q = new Queue<SmartCacheData<T>>();
        /// <summary>
        /// Holds the same SmartCacheData objects as _q, so a change made through either one is seen
        /// in both.
        /// </summary>
        protected Hashtable _ht = new Hashtable();
        public int Limit
        {
            get { return _limit; }
            set { _limit = value; }
        }
        public int Count
        {
            get
            {
                int count = 0;
                lock (_lock)
                {
                    count = this._q.Count;
                }
                return count;
            }
        }
        public void Enqueue(string key, T data,string groupFill = "new")
        {
            lock (_lock)
            {
                // IsInCache takes _lock again, which works because Monitor locks are reentrant; a
                // duplicate key keeps its old data and group.
                if(IsInCache(key))
                    return;
                // A Limit of 0 or below means unbounded; with Limit 3 and three entries, adding a
                // fourth first evicts the oldest, so Count stays at 3.
                if (Limit > 0 && this._q.Count + 1 > Limit)
                {
                    SmartCacheData<T> dtmp = (SmartCacheData<T>)this._q.Dequeue();
                    _ht.Remove(dtmp.key);
                }
                SmartCacheData<T> d = new SmartCacheData<T>();
                d.key = key;
                d.data = data;
                d.group = groupFill;//新加入的默认为：new
                this._q.Enqueue(d);
                this._ht.Add(key, d);
            }
        }
        public bool IsInCache(string key)
        {
            lock (_lock)
            {
                return this._ht.ContainsKey(key);
            }
        }
        public List<T> Dequeue(int count)
        {
            List<T> items = new List<T>();
            lock (_lock)
            {
                for (int i = 0; i < count; ++i)
                {
                    if (this._q.Count == 0)
                        break;
                    SmartCacheData<T> d = (SmartCacheData<T>)this._q.Dequeue();
                    // Removing the entry from both structures keeps _q and _ht in step.
                    this._ht.Remove(d.key);
                    items.Add(d.data);
                }
            }
            return items;
        }
        public void Clear()
        {
            lock (_lock)
            {
                this._ht.Clear();
                this._q.Clear();
            }
        }
        public T GetValue(string key)
        {
            lock (_lock)
            {
                if (this._ht.Contains(key))
                    return ((SmartCacheData<T>)this._ht[key]).data;
            }
            // A missing key gives default(T), which cannot be told apart from a stored default
            // value.
            return default(T);
        }
        public List<T> GetValueByGroup(int count = -1, string group = "new", string groupFill = "showed")
        {
            List<T> items = new List<T>();
            lock (_lock)
            {
                foreach (SmartCacheData<T> d in this._q)
                {
                    bool skip = false;
                    // skip actually marks an entry as selected; a null or empty group selects
                    // every entry.
                    if(string.IsNullOrEmpty(group))
                        skip =true;
                    else if(group == d.group)
                        skip=true;
                    if(skip)
                    {
                        items.Add(d.data);

                        if (_ht.Contains(d.key))
                        {
                            ((SmartCacheData<T>)_ht[d.key]).group = groupFill;
                        }
                    }
                    // A count of 0 or below means no cap; for example, count 2 returns the two
                    // oldest entries in the group, and the next call returns the two after them.
                    if (count > 0 && items.Count >= count)
                        break;
                }
            }

            return items;
        }
    }
    //数据队列
    public class DataQuque<T> : System.Collections.Generic.Queue<T>
    {
        public int Limit
        {
            get { return limit; }
            set { limit = value; }
        }
        protected object _lock = new object();
        private int limit = -1; //缓存大小
        public bool EnqueueData(T data)
        {
            lock (_lock)
            {
                // Only exactly -1 is unbounded; a Limit of 0 or any other negative value rejects
                // every item.
                if (limit == -1 || Count < Limit)
                {
                    base.Enqueue(data);
                    return true;
                }
                else
                {
                    return false;
                }


            }
        }
        public List<T> DequeueData(int count)
        {
            List<T> l = new List<T>();
            lock (_lock)
            {
                for (int i = 0; i < count; i++)
                {
                    if (Count == 0)
                        break;
                    T res = this.Dequeue();
                    // Dequeued nulls are discarded, so fewer than count items can come back even
                    // when the queue was not empty.
                    if (res != null)
                        l.Add(res);
                }
            }
            return l;
        }

    }
}
