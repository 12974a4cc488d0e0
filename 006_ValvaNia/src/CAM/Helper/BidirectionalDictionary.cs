/*
 * Keeps a one-to-one map between keys and values using two dictionaries: forward maps key to value
 * and reverse maps value to key. Every write goes through Add, which first drops any pair using
 * the same key or the same value. This keeps the two dictionaries holding mirrored pairs and equal
 * counts, so a lookup in either direction takes one dictionary access.
 */
using System.Collections.Generic;

namespace ValvaNia.CAM.Helper
{
    /// <summary>
    /// 双向字典类
    /// </summary>
    /// <typeparam name="TKey">键类型</typeparam>
    /// <typeparam name="TValue">值类型</typeparam>
    public class BidirectionalDictionary<TKey, TValue>
    {
        private Dictionary<TKey, TValue> forward;
        private Dictionary<TValue, TKey> reverse;

        /// <summary>
        /// 构造函数
        /// </summary>
        public BidirectionalDictionary()
        {
            forward = new Dictionary<TKey, TValue>();
            reverse = new Dictionary<TValue, TKey>();
        }

        /// <summary>
        /// 使用自定义比较器的构造函数
        /// </summary>
        public BidirectionalDictionary(IEqualityComparer<TKey> keyComparer, IEqualityComparer<TValue> valueComparer)
        {
            // Each comparer governs one direction: keyComparer for the keys of forward and
            // valueComparer for the values stored as keys of reverse.
            forward = new Dictionary<TKey, TValue>(keyComparer);
            reverse = new Dictionary<TValue, TKey>(valueComparer);
        }

        /// <summary>
        /// 添加键值对
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            // 清理旧绑定
            if (forward.ContainsKey(key))
            {
                // Example: with a→1 and b→2, Add(a,2) drops 1 from reverse here and then drops b
                // from forward below. That leaves only a→2 and 2→a, so Count falls from 2 to 1.
                TValue oldValue = forward[key];
                reverse.Remove(oldValue);
            }

            if (reverse.ContainsKey(value))
            {
                TKey oldKey = reverse[value];
                forward.Remove(oldKey);
            }

            // 添加新绑定
            forward[key] = value;
            // Index assignment overwrites instead of throwing on duplicates, and it runs after the
            // stale pairs are gone.
            reverse[value] = key;
        }

        /// <summary>
        /// 通过键获取值
        /// </summary>
        public TValue GetValue(TKey key)
        {
            // Like the indexers, this throws KeyNotFoundException when the key is absent;
            // TryGetValue avoids that.
            return forward[key];
        }

        /// <summary>
        /// 通过值获取键
        /// </summary>
        public TKey GetKey(TValue value)
        {
            return reverse[value];
        }

        /// <summary>
        /// 尝试通过键获取值
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            return forward.TryGetValue(key, out value);
        }

        /// <summary>
        /// 尝试通过值获取键
        /// </summary>
        public bool TryGetKey(TValue value, out TKey key)
        {
            return reverse.TryGetValue(value, out key);
        }

        /// <summary>
        /// 检查是否包含指定的键
        /// </summary>
        public bool ContainsKey(TKey key)
        {
            return forward.ContainsKey(key);
        }

        /// <summary>
        /// 检查是否包含指定的值
        /// </summary>
        public bool ContainsValue(TValue value)
        {
            return reverse.ContainsKey(value);
        }

        /// <summary>
        /// 索引器 - 通过键获取值
        /// </summary>
        public TValue this[TKey key]
        {
            get { return forward[key]; }
            set { Add(key, value); } // 设置时自动维护双向关系
        }

        /// <summary>
        /// 索引器 - 通过值获取键
        /// </summary>
        public TKey this[TValue value]
        {
            get { return reverse[value]; }
        }

        /// <summary>
        /// 获取所有键的只读集合
        /// </summary>
        public Dictionary<TKey, TValue>.KeyCollection Keys => forward.Keys;

        /// <summary>
        /// 获取所有值的只读集合
        /// </summary>
        public Dictionary<TValue, TKey>.KeyCollection Values => reverse.Keys;

        /// <summary>
        /// 获取字典中的键值对数量
        /// </summary>
        public int Count => forward.Count;

        /// <summary>
        /// 清空字典
        /// </summary>
        public void Clear()
        {
            forward.Clear();
            reverse.Clear();
        }

        /// <summary>
        /// 移除指定的键值对
        /// </summary>
        public bool Remove(TKey key)
        {
            // Both directions are removed so the mirror stays intact. When the key is absent, this
            // returns false and changes nothing. There is no removal by value, so GetKey is needed
            // first when only the value is known.
            if (forward.ContainsKey(key))
            {
                TValue value = forward[key];
                forward.Remove(key);
                reverse.Remove(value);
                return true;
            }
            return false;
        }
    }
}
