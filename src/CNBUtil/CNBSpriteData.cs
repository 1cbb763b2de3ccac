/*
 * Holds an atlas's sprites and, after Init, finds them by name through a name-to-index dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CNBUtil
{
    [ExecuteInEditMode]
    public class CNBSpriteData : MonoBehaviour
    {

        //声明数组 存放资源图片 
        public Sprite[] sprites;
        //标识
        int indexS;
        //字典，存放图片名字 和序号，加快查找速度
        Dictionary<string, int> Index = new Dictionary<string, int>();
        //只写的属性
        public Sprite[] SetSP
        {
            set
            {
                sprites = value;
            }
        }
        //主要用于开始使用前的初始化
        public void Init()
        {
            // Runs only while the dictionary is empty, so repeated Init calls add nothing; two
            // sprites sharing a name make Add throw.
            if (Index.Count == 0)
            {
                for (int i = 0; i < sprites.Length; i++)
                {
                    Index.Add(sprites[i].name, i);
                }
            }
        }
        //通过名字来获取数组中的图片 
        public Sprite GetSprite(string spName)
        {
            // Before Init, the dictionary is empty and every lookup returns null.
            if (Index.TryGetValue(spName, out indexS))
            {
                return sprites[indexS];
            }
            return null;
        }
    }
}
