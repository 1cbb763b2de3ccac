/*
 * Renders one row of the map list. Awake indexes the row's named child objects, and Init and
 * Refresh both store the row info and redraw the row. Only the index is displayed, with even rows
 * cyan and odd rows grey.
 */
using System;
using System.Collections.Generic;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

namespace CNBViewMap
{
    public class CNBMapItem:MonoBehaviour
    {
        public enum StageItemRunState
        {
            Finish,
            Arrive,
            Lock,
        }
        
        public class MapItemInfo
        {
            public int index;
            public StageItemRunState StageItemRunState;
            public Vector2 EnterDotPosition;
            public Vector2 ExitDotPosition;
            public Vector2 RewardDotPosition;
        }

        private Dictionary<string, GameObject> _allObjects;
        private MapItemInfo _curItemInfo;
        
        private void Awake()
        {
            // The rest of the class looks children up by name, so the prefab must contain an
            // object named "Index" with a Text and one named "Bg" with an Image.
            _allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
        }
        
        
        public void Init(MapItemInfo info)
        {
            _curItemInfo = info;
            RefreshUI();
        }

        private void RefreshUI()
        {
            _allObjects["Index"].GetComponent<Text>().text = _curItemInfo.index.ToString();
            _allObjects["Bg"].GetComponent<Image>().color =
                _curItemInfo.index % 2 == 0 ? Color.cyan : Color.grey;
        }

        public void Refresh(MapItemInfo info)
        {
            _curItemInfo = info;
            RefreshUI();
        }

        private void GenerateDotAndPath()
        {
            
        }
        
        private void GenarateContent()
        {
            
        }

        private void GenerateContentAnim()
        {
            
        }

       
    }
}
