/*
 * Models one circular brick that bullets wear down: each bullet hit lowers its number by the
 * current shot power, redraws the score, text size and base colour, and returns the brick to the
 * TrashMan pool once the number drops below 1. Launch prepares a normal-mode brick, which spins at
 * a fixed rate, falls under a gravity scale set by its size tier, bounces off the bottom border
 * and casts a fading ground shadow each frame. LaunchPopodinoBrick and its wrappers prepare a
 * fixed-size Popodino brick instead, for which Update and LateUpdate do nothing. A Popodino
 * brick's reaction to hits depends on its PopodinoType. SplitCount 0–3 chooses the tier and
 * indexes the per-tier tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CNBData;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;
using TapticPlugin;

namespace CNBGame
{
    public class CNBBrick : CNBGameBaseObject
    {
        /// <summary>
        /// Children of the brick keyed by object name. Filled once in Awake and read again in
        /// RefreshPopodinoUI.
        /// </summary>
        private Dictionary<string, GameObject> _allObjects;

        private Rigidbody2D _rb;

        private CircleCollider2D _collider;

        private Image _baseImg;

        private Image _shadowImg;

        private Image bottomShadow;

        private Image _itemImg;

        private Text _numberText;

        /// <summary>
        /// World Y of the object named "Bottom". Launch sets it, and LateUpdate measures the shadow
        /// fade from it.
        /// </summary>
        private float bottomCollisionY;

        /// <summary>
        /// Height above the bottom within which the ground shadow shows. shadowYSize is the
        /// shadow's fixed height.
        /// </summary>
        private float shadowUpDis = 20f;
        private float shadowYSize = 18f;

        /// <summary>
        /// Number font sizes. Row 0 is used while the number is below 100 and row 1 from 100 up,
        /// and the column is LeftSplitCount. For example, tier 2 with a number of 250 gives 116.
        /// </summary>
        private int[][] _brickScoreSizeList = new int[][]{new int[]{72, 100, 146, 176},new int[]{54, 80, 116, 146}};

        /// <summary>
        /// Single font size used for every Popodino brick, whatever its number.
        /// </summary>
        private int _popodinoModeBrickScoreSizeList = 60;

        [HideInInspector]
        public int LeftSplitCount;

        [HideInInspector]
        public CNBBrickInfo CurBrickInfo;

        /// <summary>
        /// Remaining hit points. The text shows them rounded up, and the brick is despawned once
        /// they fall below 1.
        /// </summary>
        private float _curNumber;

        [HideInInspector]
        public bool HasCheckGuide;

        [HideInInspector]
        public bool IsFallingDown;

        private Color shadowColor;

        /// <summary>
        /// Sprite names from the "Spin" group that DownRows cycles through on Tool bricks.
        /// </summary>
        private string[] itemPics = new string[]{"cnb_spin_icon_double_fire_speed", "cnb_spin_icon_magnet_force", "cnb_spin_icon_double_coins"};

        /// <summary>
        /// Spin applied in every Update. It is ±BrickAllLifeAngleVelocity with a random sign, and 0
        /// while the brick ignores gravity after an outside launch.
        /// </summary>
        private float _curAngularVelocity;

        private float _lastPositionY;

        /// <summary>
        /// Handle of the running DownRows loop, so that relaunching a Tool brick stops the old loop
        /// first.
        /// </summary>
        private Coroutine coroutine;

        public enum CNBBrickSize
        {
            S = 0,
            M = 1,
            L = 2,
            XL = 3
        }

        public enum CNBBrickType
        {
            Diamond,
            Ball
        }

        // Popodino
        private bool isPopodinoMode;

        public enum CNBPopodinoType
        {
            Normal,
            Unattack,
            AttackDown,
            Bomb,
            Tool
        }

        /// <summary>
        /// Launch parameters. The launch methods overwrite BrickSize and PopodinoType on the
        /// instance they are given, so a caller sees those changes.
        /// </summary>
        public class CNBBrickInfo
        {
            public CNBBrickSize BrickSize;
            public CNBBrickType BrickType;
            public CNBPopodinoType PopodinoType;
            public float InitialNumber;

            public int SplitCount;
        }

        /// <summary>
        /// Looks up child parts by name. A prefab missing "BaseImage", "ShadowImage", "Number" or
        /// "bottomShadow" makes the dictionary lookup throw. The shadow's inspector colour is
        /// cached so that LateUpdate can change only its alpha.
        /// </summary>
        private void Awake()
        {
            GameObjectType = CNBGameObjectType.Brick;
            gameObject.layer = CNBGameController.CNBBrickLayer;
            _allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
            _baseImg = _allObjects["BaseImage"].GetComponent<Image>();
            _shadowImg = _allObjects["ShadowImage"].GetComponent<Image>();
            _numberText = _allObjects["Number"].GetComponent<Text>();
            bottomShadow = _allObjects["bottomShadow"].GetComponent<Image>();
            _rb = GetComponent<Rigidbody2D>();
            _collider = GetComponent<CircleCollider2D>();
            shadowColor = bottomShadow.color;
        }

        /// <summary>
        /// Despawns the brick once its number is below 1 and returns true. No new bricks are
        /// spawned here. For example, 0.4 despawns, even though ShowBrickScore would show it as 1.
        /// A light haptic tap follows when vibration is enabled.
        /// </summary>
        private bool CheckSplit()
        {
            if (_curNumber < 1f)
            {
                // Popodino bricks can gain a Rigidbody2D when hit. It is removed before pooling,
                // as ClearScene also does.
                if(isPopodinoMode && _rb != null) {
                    Destroy(_rb);
                    _rb = null;
                }
                TrashMan.despawn(gameObject);
                if(CNBDataMananger.Instance.VibrateStatu) {
                    TapticManager.Impact(ImpactFeedback.Light);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets the pooled brick for normal mode. The physics size is set before the UI so that
        /// RefreshBrickTextSize reads the new LeftSplitCount.
        /// </summary>
        public void Launch(CNBBrickInfo info, Vector2 initialSpeed, bool outLaunch = false)
        {
            // Random.Range(0, 2) returns 0 or 1, so each direction of spin is equally likely.
            _curAngularVelocity = UnityEngine.Random.Range(0, 2) == 0 ? CNBGameDataSetting.BrickAllLifeAngleVelocity : -CNBGameDataSetting.BrickAllLifeAngleVelocity;

            _curNumber = info.InitialNumber;
            LeftSplitCount = info.SplitCount;
            CurBrickInfo = info;
            // SplitCount doubles as the size tier, 0 = S to 3 = XL. It also indexes
            // _brickScoreSizeList, which has four columns.
            CurBrickInfo.BrickSize = (CNBBrickSize)info.SplitCount;
            HasCheckGuide = false;
            RefreshBrickPhysicsInfo();
            RefreshBrickUI();
            if (outLaunch)
            {
                // StartCoroutine runs OverLookGravityInTime up to its first yield at once. Gravity
                // is therefore already 0, and the layer already changed, when the velocity below
                // is set.
                StartCoroutine(OverLookGravityInTime(CNBGameDataSetting.BrickInitialTranslationTime[LeftSplitCount]));
            }
            _rb.velocity = initialSpeed;
            // Found by name on every launch. LateUpdate relies on this value.
            bottomCollisionY = GameObject.Find("Bottom").transform.position.y;
            // Ground shadow is as wide as the brick's diameter for its tier and shadowYSize tall.
            bottomShadow.GetComponent<RectTransform>().sizeDelta = (Vector2.right * CNBGameDataSetting.BrickSizeList[LeftSplitCount]) + (Vector2.up * shadowYSize);
            _shadowImg.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// popodino模式
        /// </summary> 
        public void LaunchPopodinoBrick (CNBBrickInfo info) {

            // Clears any flow-light material that an earlier Unattack, AttackDown, Bomb or Tool
            // use left on this pooled object, because RefreshPopodinoUI sets it only for those
            // types. Unlike Launch, this sets no velocity or gravity. The size is a fixed 104 with
            // radius 52, and HasCheckGuide is preset to true.
            _shadowImg.material = null;
            _curNumber = info.InitialNumber;
            LeftSplitCount = info.SplitCount;
            CurBrickInfo = info;
            CurBrickInfo.BrickSize = (CNBBrickSize)info.SplitCount;
            HasCheckGuide = true;
            this.isPopodinoMode = true;
             
            RefreshPopodinoUI();
            bottomShadow.gameObject.SetActive(false);
            ((RectTransform)transform).sizeDelta = Vector2.one * 104;
            _collider.radius = 52;
            gameObject.layer = CNBGameController.CNBBrickLayer;
            _shadowImg.transform.localRotation = Quaternion.identity;
        }
        /// <summary>
        /// Each wrapper stamps its PopodinoType onto the caller's info and then delegates.
        /// </summary>
        public void LaunchPopodinoUnattackBrick(CNBBrickInfo info) {
            info.PopodinoType = CNBPopodinoType.Unattack;
            LaunchPopodinoBrick(info);
        }
         public void LaunchPopodinoAttackDownBrick(CNBBrickInfo info) {
            info.PopodinoType = CNBPopodinoType.AttackDown;
            LaunchPopodinoBrick(info);
        }
         public void LaunchPopodinoBombBrick(CNBBrickInfo info) {
            info.PopodinoType = CNBPopodinoType.Bomb;
            LaunchPopodinoBrick(info);
        }
         public void LaunchPopodinoToolBrick(CNBBrickInfo info) {
            info.PopodinoType = CNBPopodinoType.Tool;
            LaunchPopodinoBrick(info);
        } 
        
        
        /// <summary>
        /// Normal mode only: keeps a Ball brick's shadow sprite upright while the body spins, and
        /// fades the ground shadow with height.
        /// </summary>
        private void LateUpdate()
        {
            if(isPopodinoMode) return;
            if (CurBrickInfo != null &&  CurBrickInfo.BrickType == CNBBrickType.Ball)
            {
                _shadowImg.transform.rotation = Quaternion.identity;
            }
            //兼容底部影子逻辑
            if (transform.position.y - bottomCollisionY < shadowUpDis)
            {
                // Alpha rises linearly from 0 at shadowUpDis above the bottom to 0.15 at the
                // bottom. For example, 5 units up gives (1 - 5/20) * 0.15 = 0.1125.
                shadowColor.a = (1 - ((transform.position.y - bottomCollisionY) / shadowUpDis)) * 0.15f;
                bottomShadow.color = shadowColor;
                // Pins the shadow at the brick's X and the bottom's Y, with no rotation, so it
                // stays on the ground under the spinning brick.
                bottomShadow.transform.position = (Vector3.right * transform.position.x) + (Vector3.up * bottomCollisionY) + (Vector3.forward * transform.position.z);
                bottomShadow.transform.rotation = Quaternion.identity;
            }
            else
            {
                shadowColor.a = 0;
                bottomShadow.color = shadowColor;
            }
        }

        /// <summary>
        /// Diameter, collider radius (half the diameter) and gravity scale all come from
        /// tier-indexed tables at LeftSplitCount.
        /// </summary>
        private void RefreshBrickPhysicsInfo()
        {
            ((RectTransform)transform).sizeDelta = Vector2.one * CNBGameDataSetting.BrickSizeList[LeftSplitCount];
            _collider.radius = CNBGameDataSetting.BrickSizeList[LeftSplitCount] / 2f;
            _rb.gravityScale = CNBGameDataSetting.BrickFallDownGravityScale[LeftSplitCount];
            gameObject.layer = CNBGameController.CNBBrickLayer;
        }

        /// <summary>
        /// Immediate mode kills running tweens on the text so that an earlier fade cannot overwrite
        /// the new colour. Gradual mode hands off to the controller's twinkle coroutine, but only
        /// while the object is active, because Unity does not start coroutines on inactive objects.
        /// </summary>
        public void ChangeNumberColor(Color changeColor, bool needChangeImmediately = true)
        {
            if (needChangeImmediately)
            {
                DOTween.Kill(_numberText);
                _numberText.color = changeColor;
            }
            else
            {
                if (this.gameObject.activeSelf)
                {
                    StartCoroutine(CNBGameController.Instance.TargetColorTwinkle(_numberText, changeColor));
                }
            }
        }

        /// <summary>
        /// Lets an outside-launched brick travel with no gravity, no spin and on the initial layer
        /// for the given real-time seconds, unaffected by timeScale. During that time the
        /// launcher's BrickLaunchOutsideTrigger stays false. Afterwards the tier gravity, the brick
        /// layer and a new random spin are restored.
        /// </summary>
        private IEnumerator OverLookGravityInTime(float time)
        {
            MonoSingleton<CNBBrickLauncher>.Instance.BrickLaunchOutsideTrigger = false;
            _curAngularVelocity = 0;
            gameObject.layer = CNBGameController.CNBBrickInitialLayer;
            //rigidbody 将不受力
            _rb.gravityScale = 0;
            yield return new WaitForSecondsRealtime(time);
            MonoSingleton<CNBBrickLauncher>.Instance.BrickLaunchOutsideTrigger = true;
            gameObject.layer = CNBGameController.CNBBrickLayer;
            //修改回正常的重力系数
            _rb.gravityScale = CNBGameDataSetting.BrickFallDownGravityScale[LeftSplitCount];
            _curAngularVelocity = UnityEngine.Random.Range(0, 2) == 0 ? CNBGameDataSetting.BrickAllLifeAngleVelocity : -CNBGameDataSetting.BrickAllLifeAngleVelocity;
        }

        /// <summary>
        /// Forces a constant spin against physics damping. IsFallingDown compares local Y with the
        /// previous frame's value, so it is false on equal heights.
        /// </summary>
        private void Update()
        {
            if(isPopodinoMode) return;
            //恒定速率旋转
            _rb.angularVelocity = _curAngularVelocity;

            float curPosY = this.transform.localPosition.y;
            IsFallingDown = curPosY < _lastPositionY;
            _lastPositionY = curPosY;
        }

        private void RefreshBrickUI()
        {
            ShowBrickScore();
            // Sprite names are built from the brick type and lowercased, for example
            // "cnb_brick_diamond_base".
            _baseImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", ("cnb_brick_" + CurBrickInfo.BrickType.ToString() + "_base").ToLower());
            _shadowImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", ("cnb_brick_" + CurBrickInfo.BrickType.ToString() + "_shadow").ToLower());

            // The base colour snaps to its threshold colour at once; no tween on launch.
            RefreshBrickColor(false);
            ChangeNumberColor(CNBGameDataSetting.AfterBrickHitGunCarriageNormalColor);
        }

        private void RefreshPopodinoUI() {
             
            _baseImg.gameObject.SetActive(true);
            // Default colour is the first palette entry. Normal then replaces it by threshold in
            // RefreshBrickColor.
            _baseImg.color = ColorUtil.HexToColor(MonoSingleton<CNBBrickLauncher>.Instance.BrickColorList[0]);
            // The item image is looked up only here. DownRows and the Tool case depend on this
            // lookup having run.
            _itemImg = _allObjects["ItemImage"].GetComponent<Image>();
            _itemImg.gameObject.SetActive(false);
            switch (CurBrickInfo.PopodinoType) {
                case CNBPopodinoType.Normal:
                    ShowBrickScore();
                    _baseImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", ("cnb_brick_" + CurBrickInfo.BrickType.ToString() + "_base").ToLower());
                    _shadowImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", ("cnb_brick_" + CurBrickInfo.BrickType.ToString() + "_shadow").ToLower());
                    
                    RefreshBrickColor(false);
                    ChangeNumberColor(CNBGameDataSetting.AfterBrickHitGunCarriageNormalColor);
                    break;
                case CNBPopodinoType.Unattack:
                    // Unattack and Bomb show no number. They are drawn by the shadow sprite and
                    // the flow-light material instead.
                    _numberText.text = string.Empty; 
                    _baseImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", ("cnb_brick_" + CurBrickInfo.BrickType.ToString() + "_base").ToLower());
                    _shadowImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", "cnb_brick_popodino_stone");
                    _shadowImg.material = AssetUtils.GetMaterial("cnb_flow_light_ball");
                    break;
                case CNBPopodinoType.AttackDown:
                    ShowBrickScore();
                    // AttackDown shows its number but skips RefreshBrickColor, so it keeps the
                    // palette-0 colour and needs this explicit font-size refresh.
                    RefreshBrickTextSize();
                    _baseImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", ("cnb_brick_" + CurBrickInfo.BrickType.ToString() + "_base").ToLower());
                    _shadowImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", "cnb_brick_popodino_attackdown");
                    _shadowImg.material = AssetUtils.GetMaterial("cnb_flow_light_ball");
                    break;
                case CNBPopodinoType.Bomb:
                    _numberText.text = string.Empty; 
                    _baseImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", ("cnb_brick_" + CurBrickInfo.BrickType.ToString() + "_base").ToLower());
                    _shadowImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", "cnb_brick_popodino_bomb"); 
                    _shadowImg.material = AssetUtils.GetMaterial("cnb_flow_light_ball");
                    break; 
                case CNBPopodinoType.Tool:
                    _numberText.text = string.Empty;
                    _baseImg.gameObject.SetActive(false);
                    _itemImg.gameObject.SetActive(true);
                    _shadowImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", "cnb_brick_popodino_tools"); 
                    _shadowImg.material = AssetUtils.GetMaterial("cnb_flow_light_ball");
                    
                    if(coroutine != null) {
                        StopCoroutine(coroutine);
                        coroutine = null;
                    }
                    // Random.Range(0,3) with int arguments gives 0, 1 or 2, one index into
                    // itemPics.
                    coroutine = StartCoroutine(DownRows(UnityEngine.Random.Range(0,3)));
                    break;
            }
        }

        /// <summary>
        /// Swaps the item icon every 0.08 scaled seconds. For example, starting at 2 gives 2, 0, 1,
        /// 2 and so on. The loop ends once the object is inactive or its type is no longer Tool.
        /// </summary>
        private IEnumerator DownRows(int startIndex) {

            int index = startIndex;

            while(this.gameObject != null && gameObject.activeSelf && CurBrickInfo.PopodinoType == CNBPopodinoType.Tool) {
                _itemImg.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("Spin", itemPics[index]);
                index ++;
                index = index % 3;
                yield return new WaitForSeconds(0.08f);
            }
        }

        private void ShowBrickScore()
        {
            // Rounds up so a partly damaged brick never shows a lower whole number. For example,
            // 12.3 shows as 13.
            string scoreString = CNBDataMananger.Instance.BrickScoreFormat(Mathf.CeilToInt(_curNumber));
            _numberText.text = scoreString;
        }

        private void ChangeNumber(CNBGameBaseObject cnbGameBaseObject)
        {
            // Damage is upgrade power × (1 + cannon FirePower percent / 100) ×
            // BaseBulletFirePower. For example, 10 × 1.2 × 1 = 12 for a FirePower of 20.
            float hitScore = Singleton<CNBUpgradeManager>.Instance.CurPowerProperty() * (1f + Singleton<CNBView.CNBSkinManager>.Instance.CannonConditionDic[CNBDataMananger.Instance.CurrentCannonIDIndex].FirePower * 0.01f) * CNBGameDataSetting.BaseBulletFirePower;
            _curNumber -= hitScore;

            ShowBrickScore();

            // RefreshBrickColor(true) starts the base colour tween and returns its target colour
            // at once, so the hit effect uses the new colour before the tween finishes.
            MonoSingleton<CNBBulletHitBrickEffectLauncher>.Instance.LaunchBulletHitBrickEffect(((RectTransform)cnbGameBaseObject.transform).anchoredPosition, ((RectTransform)transform).anchoredPosition, CurBrickInfo.BrickSize, RefreshBrickColor(true));
        }

        private void RefreshBrickTextSize()
        {
            if(isPopodinoMode) {
                _numberText.fontSize = _popodinoModeBrickScoreSizeList;
            }else {
                _numberText.fontSize = _curNumber < 100 ? _brickScoreSizeList[0][LeftSplitCount] : _brickScoreSizeList[1][LeftSplitCount];
            }
        }

        /// <summary>
        /// Picks the first threshold i with number &lt; BricksColorChangeLimit[i] and uses
        /// BrickColorList[i]. For example, limits {10, 50, …} and a number of 30 give palette 1.
        /// When no limit is exceeded, palette 0 is used and not tweened. It returns the target
        /// colour in every case. The limits have no initializer here, so they must be assigned
        /// before a brick is shown.
        /// </summary>
        private Color RefreshBrickColor(bool needChangeGradually)
        {
            RefreshBrickTextSize();

            for (var i = 0; i < MonoSingleton<CNBBrickLauncher>.Instance.BricksColorChangeLimit.Length; i++)
            {
                if (_curNumber < MonoSingleton<CNBBrickLauncher>.Instance.BricksColorChangeLimit[i])
                {
                    if (needChangeGradually)
                    {
                        DOTween.Kill(_baseImg);

                        DOTween.Kill(_shadowImg);

                        _baseImg.DOColor(ColorUtil.HexToColor(MonoSingleton<CNBBrickLauncher>.Instance.BrickColorList[i]), 0.5f).SetUpdate(true);
                    }
                    else
                    {
                        DOTween.Kill(_baseImg);
                        DOTween.Kill(_shadowImg);
                        _baseImg.color = ColorUtil.HexToColor(MonoSingleton<CNBBrickLauncher>.Instance.BrickColorList[i]);
                    }
                    return ColorUtil.HexToColor(MonoSingleton<CNBBrickLauncher>.Instance.BrickColorList[i]);
                }
            }
            DOTween.Kill(_baseImg);
            _baseImg.color = ColorUtil.HexToColor(MonoSingleton<CNBBrickLauncher>.Instance.BrickColorList[0]);
            return _baseImg.color;
        }

        private void HitBrickAni()
        {
            // Squash-and-stretch pulse. With HitBrickChangeSize 1.1 the scale goes 1.1, then 0.9
            // over double time, then back to 1.
            DOTween.Sequence()
                .Append(transform.DOScale(Vector3.one * CNBGameDataSetting.HitBrickChangeSize, CNBGameDataSetting.HitBrickChangeSizeTime))
                .Append(transform.DOScale(Vector3.one * (2f - CNBGameDataSetting.HitBrickChangeSize), CNBGameDataSetting.HitBrickChangeSizeTime * 2))
                .Append(transform.DOScale(Vector3.one, CNBGameDataSetting.HitBrickChangeSizeTime));
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            lock (new UnityEngine.Object())
            {
                CNBGameBaseObject cnbGameBaseObject = other.gameObject.GetComponent<CNBGameBaseObject>();
                if (cnbGameBaseObject != null && cnbGameBaseObject.GameObjectType == CNBGameObjectType.Bullet)
                {
                    // Popodino reactions differ by type. Normal takes damage like a normal brick.
                    // Unattack takes no damage and starts falling. AttackDown starts falling and
                    // takes damage. Bomb and Tool take no damage.
                    if(isPopodinoMode) {
                        switch (CurBrickInfo.PopodinoType) {
                            case CNBPopodinoType.Normal:
                                ChangeNumber(cnbGameBaseObject);
                                this.CheckSplit();
                                AddScore();
                                HitBrickAni();
                                break;
                            case CNBPopodinoType.Unattack:
                                if(_rb == null) {
                                    // Adding a heavy body (mass 800, gravity scale 5) makes the
                                    // stationary Popodino brick start to fall.
                                    _rb = gameObject.AddComponent<Rigidbody2D>();
                                    try {
                                        _rb.mass = 800;
                                        _rb.gravityScale = 5;
                                    }catch(Exception) {
                                    }
                                }
                                break;
                            case CNBPopodinoType.AttackDown:
                                if(_rb == null) {
                                    _rb = gameObject.AddComponent<Rigidbody2D>();
                                    try {
                                        _rb.mass = 800;
                                        _rb.gravityScale = 5;
                                    }catch(Exception) {
                                    }
                                }
                                ChangeNumber(cnbGameBaseObject);
                                this.CheckSplit();
                                AddScore();
                                HitBrickAni();
                                break;
                            case CNBPopodinoType.Bomb:
                                // Bomb's number never decreases, so it despawns and posts
                                // OnPopodinoBombSplit with its anchored position only if it was
                                // launched with an InitialNumber below 1.
                                if(this.CheckSplit()) {
                                    Hashtable userInfo = new Hashtable();
				                    userInfo.Add("PopodinoBomb", ((RectTransform)transform).anchoredPosition);
                                    NotificationCenter.DefaultCenter.PostNotification(this, "OnPopodinoBombSplit", userInfo);
                                }
                                break;
                            case CNBPopodinoType.Tool:
                                this.CheckSplit();
                                AddScore();
                                break;
                        }
                    }else {
                        ChangeNumber(cnbGameBaseObject);
                        this.CheckSplit();
                        AddScore();
                        HitBrickAni();
                    }
                }else if(isPopodinoMode && cnbGameBaseObject!= null && cnbGameBaseObject.GameObjectType == CNBGameObjectType.GunCarriage) {
                    // Touching the gun carriage removes the body, so a falling Popodino brick
                    // stops where it is.
                    Destroy(_rb);
                    _rb = null;
                }

                // Null or non-border objects cast to null, so this check also covers collisions
                // with no CNBGameBaseObject.
                var border = cnbGameBaseObject as CNBBorder;
                if (border && border.BorderType == CNBBorderType.Bottom)
                {
                    if(isPopodinoMode) {
                        // Only a falling Popodino brick (one with a body) is despawned at the
                        // bottom. The return skips the normal-mode bounce.
                        if(_rb != null) {
                            Destroy(_rb);
                            TrashMan.despawn(gameObject);
                        }
                        return;
                    }
                    // Bounce keeps the horizontal direction and uses the tier's speed. The
                    // vertical speed is scaled by the square root of the gravity scale, so a
                    // gravity of 4 doubles it.
                    _rb.velocity = new Vector2(_rb.velocity.x > 0 ? CNBGameDataSetting.BrickBouncingSpeed[LeftSplitCount].x : -CNBGameDataSetting.BrickBouncingSpeed[LeftSplitCount].x, CNBGameDataSetting.BrickBouncingSpeed[LeftSplitCount].y * Mathf.Pow(CNBGameDataSetting.BrickFallDownGravityScale[LeftSplitCount], 0.5f));

                    // The dust effect is placed at the brick's lowest point: the centre minus half
                    // the diameter.
                    MonoSingleton<CNBBrickFallToTheGroundEffectLauncher>.Instance.LaunchBrickFallToTheGroundEffect(((RectTransform)transform).anchoredPosition - new Vector2(0, CNBGameDataSetting.BrickSizeList[LeftSplitCount] / 2f), CurBrickInfo.BrickSize);
                    if (LeftSplitCount >= 1)
                    {
                        // The shake preset name is the tier name plus "Shake", for example
                        // "MShake". Only tiers M and above (LeftSplitCount ≥ 1) shake.
                        ProCamera2DShake.Instance.Shake(CurBrickInfo.BrickSize + "Shake");
                    }
                }
            }
        }

        private void AddScore() {

            // The score gain is the current fire power, not the damage dealt by the hit.
            MonoSingleton<CNBGameController>.Instance.AddScore(MonoSingleton<CNBData.CNBGameData>.Instance.CurFirePower);
        }
    }
}
