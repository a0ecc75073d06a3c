/********************************************************************
	创建日期:	2013年4月12日
	文件名称:	BY_BasePanel.cs
	功能描述:	UI界面基类
*********************************************************************/
using System;
using System.Reflection;
using UnityEngine;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.UITool
{
    /// <summary>
    /// UI界面基类
    /// </summary>
    public class BY_BasePanel : MonoBehaviour
    {
        /// <summary>
        /// 类名标题
        /// </summary>
        private const string TAG = "BY_BasePanel ";
        /// <summary>
        /// 获取本组件以及子组件中组件
        /// </summary>
        private Component[] m_arrComponents;
        /// <summary>
        /// 获取子类中字段
        /// </summary>
        private FieldInfo[] m_arrFields;
        /// <summary>
        /// 加载完成后触发
        /// </summary>
        private InitFinalCallBack m_initCallBack;
        /// <summary>
        /// 鼠标单击回调函数
        /// </summary>
        private UIEventListener.VoidDelegate m_mouseClickCallBack;
        /// <summary>
        /// 鼠标滑动回调函数
        /// </summary>
        private UIEventListener.BoolDelegate m_mouseHoverCallBack;
        /// <summary>
        /// 鼠标是否按下回调方法
        /// </summary>
        private UIEventListener.BoolDelegate m_mousePressCallBack;
        /// <summary>
        /// 按下拖动回调
        /// </summary>
        private UIEventListener.VectorDelegate m_mouseDragCallBack;
        /// <summary>
        /// 拖动放下回调
        /// </summary>
        private UIEventListener.ObjectDelegate m_mouseDropCallBack;
        /// <summary>
        /// 缩放动画
        /// </summary>
        protected TweenScale m_tweenScale;
        /// <summary>
        /// 位置动画
        /// </summary>
        protected TweenPosition m_tweenPosition;
        /// <summary>
        /// 透明动画
        /// </summary>
        protected TweenAlpha fe;
        /// <summary>
        /// 缩放动画曲线
        /// </summary>
        protected AnimationCurve m_scaleCurve;
        /// <summary>
        /// 移动动画曲线
        /// </summary>
        protected AnimationCurve m_moveCurve;
        /// <summary>
        /// 透明动画曲线
        /// </summary>
        protected AnimationCurve m_alphaCurve;
        /// <summary>
        /// 移动是否完成
        /// </summary>
        private bool m_moveFinal = true;
        /// <summary>
        /// 透明动画是否完成
        /// </summary>
        private bool m_alphaFinal = true;
        /// <summary>
        /// 缩放是否完成
        /// </summary>
        private bool m_scaleFinal = true;
        /// <summary>
        /// UI界面移入状态
        /// </summary>
        public enum PanelStatus
        {
            /// <summary>
            /// 进入屏幕中
            /// </summary>
            ENTERING_SCREEN,    // enter screen
            /// <summary>
            /// 已经进入
            /// </summary>
            ALREADY_ENTER_SCREEN,
            /// <summary>
            /// 离开屏幕中
            /// </summary>
            LEAVEING_SCREEN, // leave screen
            /// <summary>
            /// 已经离开
            /// </summary>
            ALREADY_LEAVE_SCREEN,
        }
        /// <summary>
        /// Starts as ALREADY_LEAVE_SCREEN because EnterScene only proceeds from that state; Start
        /// and CheckFinal move it on from there.
        /// </summary>
        protected PanelStatus m_status = PanelStatus.ALREADY_LEAVE_SCREEN;
        /// <summary>
        /// ui层次（1值越大越上层的UI）
        /// </summary>
        public enum panelDepth
        {
            /// <summary>
            /// 副本地图
            /// </summary>
            copyMap = 10,
            /// <summary>
            /// 主界面
            /// </summary>
            mainUI = 20,
            /// <summary>
            /// 主界面下方功能UI（聊天、任务、系统设置……）
            /// </summary>
            bottomUI = 28,
            /// <summary>
            /// 系统开启功能
            /// </summary>
            island = 30,
            /// <summary>
            /// 副本大厅主面板架包标签
            /// </summary>
            runningPackLight = 40,
            /// <summary>
            /// 排行
            /// </summary>
            rankingUI = 50,
            /// <summary>
            /// 二级背包(用来放置功能二级背包)
            /// </summary>
            bagSecondUI = 60,
        }
        /// <summary>
        /// UI关闭回调方法
        /// </summary>
        private MessageCallBack call_Close;
        /// <summary>
        /// UI关闭回调方法
        /// </summary>
        public MessageCallBack Call_Close
        {
            get { return call_Close; }
            set { call_Close = value; }
        }
        /// <summary>
        /// UI所属系统 
        /// </summary>
        private string num = "";
        /// <summary>
        /// UI所属系统 
        /// </summary>
        public string Num
        {
            get { return num; }
            set { num = value; }
        }

        /// <summary>
        /// Binding is requested in both Awake and Start, but isHaveSetFieldValue lets only the
        /// first request do work, so the mode isUserFieldValueNew holds at Awake time is the one
        /// that sticks.
        /// </summary>
        public virtual void Awake()
        {
            if (isUserFieldValueNew)
            {
                SetFieldValueNew();
            }
            else
            {
                SetFieldValue();
            }
        }

        /// <summary>
        /// Start binds fields if Awake has not, reports readiness through the registered init
        /// callback, then asks the three virtual hooks which entry tweens to build.
        /// </summary>
        public virtual void Start()
        {
            if (isUserFieldValueNew)
            {
                SetFieldValueNew();
            }
            else
            {
                SetFieldValue();
            }
            // The init callback runs before any tween exists, so a callback that calls EnterScene
            // takes the no-tween path at once and is then replayed with tweens by the check at the
            // end of Start.
            if (m_initCallBack != null)
            {
                m_initCallBack(this);
            }

            // Defaults handed to the hooks are zero position offset, scale 1, alpha 1 to 1, one
            // second and linear, so a hook only changes what it needs.
            float startX = 0f;
            float startY = 0f;
            float startAlpha = 1f;

            float endX = 1f;
            float endY = 1f;
            float endAlpha = 1f;

            // duration and method are passed by reference to all three hooks in turn, so a value
            // written by SetMoveTween carries into SetScaleTween and SetAlphaTween unless they
            // overwrite it.
            float duration = 1f;
            UITweener.Method method = UITweener.Method.Linear;

            // position tween
            if (SetMoveTween(ref startX, ref startY, ref duration, ref method) == true)
            {
                // The tween runs from the current position shifted by the offset back to the
                // current position; e.g. localPosition (0,50,0) with offsetX -800 gives from
                // (-800,50,0) and to (0,50,0).
                Vector3 pos = this.gameObject.transform.localPosition;
                m_tweenPosition = this.gameObject.AddComponent<TweenPosition>();
                m_tweenPosition.from = new Vector3(pos.x + startX, pos.y + startY, pos.z);
                m_tweenPosition.to = pos;
                m_tweenPosition.duration = duration;
                m_tweenPosition.method = method;
                // Disabled so nothing animates until EnterScene or LeaveScene plays it.
                m_tweenPosition.enabled = false;
                m_tweenPosition.eventReceiver = this.gameObject;
                // The finish message is sent by method name to eventReceiver, so CallMoveTween
                // must keep exactly this name; the scale and alpha callbacks below work the same
                // way.
                m_tweenPosition.callWhenFinished = "CallMoveTween";
                m_tweenPosition.ResetToBeginning();
                // Snapping to the start pose keeps the panel away from its final spot until it
                // enters.
                this.gameObject.transform.localPosition = m_tweenPosition.from;
            }

            // scale tween
            if (SetScaleTween(ref endX, ref endY, ref duration, ref method) == true)
            {
                m_tweenScale = this.gameObject.AddComponent<TweenScale>();
                // endX and endY are the starting scale here, with z set to 0, and the object's
                // current localScale is the target; e.g. 0.5 and 0.5 grow the panel from half size
                // to its normal size.
                m_tweenScale.from = new Vector3(endX, endY, 0);
                m_tweenScale.to = this.gameObject.transform.localScale;
                m_tweenScale.duration = duration;
                m_tweenScale.method = method;
                // The default curve from getScaleCurve rises past 1 and settles back at 1, giving
                // the scale a bounce; subclasses can override it.
                m_tweenScale.animationCurve = getScaleCurve();
                m_tweenScale.enabled = false;
                m_tweenScale.eventReceiver = this.gameObject;
                m_tweenScale.callWhenFinished = "CallScaleTween";
                m_tweenScale.ResetToBeginning();
                // Applied now so the panel shows its start scale before the tween is played.
                this.gameObject.transform.localScale = m_tweenScale.from;
            }

            // alpha tween
            if (SetAlphaTween(ref startAlpha, ref endAlpha, ref duration, ref method) == true)
            {
                // Unlike position and scale, the alpha tween takes absolute start and end values
                // from the hook instead of deriving one end from the object's current state.
                fe = this.gameObject.AddComponent<TweenAlpha>();
                fe.from = startAlpha;
                fe.to = endAlpha;
                fe.duration = duration;
                fe.method = method;
                fe.enabled = false;
                // Setting value applies startAlpha immediately, matching how the position and
                // scale branches write the transform up front.
                fe.value = startAlpha;
                fe.eventReceiver = this.gameObject;
                fe.callWhenFinished = "CallAlphaTween";
                // getAlphaCurve returns null in this class, so only a subclass override supplies
                // an alpha curve.
                fe.animationCurve = getAlphaCurve();
                fe.ResetToBeginning();
            }

            // With no tweens the panel counts as already entered. Otherwise it stays
            // ALREADY_LEAVE_SCREEN, which is the only state EnterScene accepts, unless EnterScene
            // already ran before Start, in which case the entry tweens are played now.
            if (m_tweenPosition == null && m_tweenScale == null && fe == null)
            {
                m_status = PanelStatus.ALREADY_ENTER_SCREEN;
            }
            else if (m_status == PanelStatus.ALREADY_ENTER_SCREEN)
            {
                m_status = PanelStatus.ALREADY_LEAVE_SCREEN;
                EnterScene();
            }

        }
        /// <summary>
        /// 是否读资源库
        /// </summary>
        public static bool isReadFromLib = false;

        /// <summary>
        /// 设置View中字段的值
        /// </summary>
        private void SetFieldValue()
        {
            // The guard makes binding happen once per instance even though Awake and Start both
            // request it.
            if (isHaveSetFieldValue)
            {
                return;
            }
            isHaveSetFieldValue = true;
            //获取所有包括隐藏的组件
            m_arrComponents = this.gameObject.GetComponentsInChildren<Component>(true);
            // Binds null public fields whose type name starts with "UI" to the first component
            // under this object, inactive ones included, whose GameObject name equals the field
            // name and whose type is exactly the field type; e.g. a field UIButton btnClose picks
            // up the UIButton on a child named btnClose, but a subclass of UIButton there is not
            // matched.
            m_arrFields = this.GetType().GetFields();
            for (int i = 0; i < m_arrFields.Length; i++)
            {
                if (m_arrFields[i].FieldType.Name.Substring(0, 2) != "UI")
                {
                    continue;
                }
                // Fields already holding a value, such as ones set in the Inspector, are left as
                // they are.
                if (m_arrFields[i].GetValue(this) != null)
                {
                    continue;
                }
                for (int j = 0; j < m_arrComponents.Length; j++)
                {
                    if (m_arrFields[i].Name == m_arrComponents[j].name
                       && m_arrFields[i].FieldType == m_arrComponents[j].GetType())
                    {
                        m_arrFields[i].SetValue(this, m_arrComponents[j]);
                        break;
                    }
                }
                // Fields still null, or holding something that is not a MonoBehaviour, stop here;
                // bound MonoBehaviours whose GameObject has a BoxCollider get the panel's event
                // routing through AddClick.
                if (m_arrFields[i].GetValue(this) as MonoBehaviour == null)
                {
                    continue;
                }
                if ((m_arrFields[i].GetValue(this) as MonoBehaviour).gameObject.GetComponent<BoxCollider>() != null)
                {
                    AddClick((m_arrFields[i].GetValue(this) as MonoBehaviour).gameObject);
                }
            }
        }

        private void SetFieldValueNew()
        {
            if (isHaveSetFieldValue)
            {
                return;
            }
            isHaveSetFieldValue = true;
            m_arrComponents = this.gameObject.GetComponentsInChildren<Component>(true);
            m_arrFields = this.GetType().GetFields();
            for (int i = 0; i < m_arrFields.Length; i++)
            {
                FieldInfo tempInfo = m_arrFields[i];
                // Besides types whose name begins with "UI", fields typed Transform or GameObject
                // are accepted; the prefix test compares only the first two characters of the type
                // name.
                if (tempInfo.FieldType.Name.Substring(0, 2) != "UI"
                    && !tempInfo.FieldType.Name.Equals("Transform")
                    && !tempInfo.FieldType.Name.Equals("GameObject"))
                {
                    continue;
                }
                if (tempInfo.GetValue(this) != null)
                {
                    continue;
                }
                for (int j = 0; j < m_arrComponents.Length; j++)
                {
                    Component binfo = m_arrComponents[j];
                    if (tempInfo.Name == binfo.name)
                    {
                        // A GameObject field takes the GameObject of the first component whose
                        // name matches, whatever that component's type; other fields need an exact
                        // type match and keep scanning when it fails.
                        if (tempInfo.FieldType.Name.Equals("GameObject"))
                        {
                            tempInfo.SetValue(this, binfo.gameObject);
                            break;
                        }
                        if (tempInfo.FieldType == binfo.GetType())
                        {
                            tempInfo.SetValue(this, binfo);
                            break;
                        }
                    }
                }
                // Transform and GameObject values are not MonoBehaviours, so only UI components
                // can reach AddClick here.
                if (tempInfo.GetValue(this) as MonoBehaviour == null)
                {
                    continue;
                }
                if ((tempInfo.GetValue(this) as MonoBehaviour).gameObject.GetComponent<BoxCollider>() == null)
                {
                    continue;
                }
                AddClick((tempInfo.GetValue(this) as MonoBehaviour).gameObject);
            }
        }
        /// <summary>
        /// UI的root节点
        /// </summary>
        private UIPanel panel;
        /// <summary>
        /// UI的root节点
        /// </summary>
        public UIPanel Panel
        {
            get
            {
                return panel;
            }
            set
            {
                panel = value;
            }
        }
        /// <summary>
        /// UI的锚点
        /// </summary>
        private UIAnchor anchor;
        /// <summary>
        /// UI的锚点
        /// </summary>
        public UIAnchor Anchor
        {
            get
            {
                return anchor;
            }
            set
            {
                anchor = value;
            }
        }
        /// <summary>
        /// 显示界面的相机
        /// </summary>
        private Camera selfCamera;
        /// <summary>
        /// 显示界面的相机
        /// </summary>
        public Camera SelfCamera
        {
            get
            {
                return selfCamera;
            }
            set
            {
                selfCamera = value;
            }
        }

        /// <summary>
        /// 加载完成后
        /// </summary>
        /// <param name="initCallBack">加载完成后触发的回调方法</param>
        public void registerStartFinal(InitFinalCallBack initCallBack)
        {
            // Only one init callback is kept; registering again replaces it, and it is invoked
            // once from Start with this panel as argument.
            m_initCallBack = initCallBack;
        }

        /// <summary>
        /// 注册UI上的鼠标单击事件
        /// </summary>
        /// <param name="mouseClickCallBack">单击回调方法</param>
        public void registerMouseClick(UIEventListener.VoidDelegate mouseClickCallBack)
        {
            // Each register method stores a single delegate that replaces the previous one; it
            // fires after the matching virtual hook for every control wired by AddClick.
            m_mouseClickCallBack = mouseClickCallBack;
        }

        /// <summary>
        /// 注册UI上的鼠标滑过事件
        /// </summary>
        /// <param name="mouseHoverCallBack">滑过回调方法</param> 
        public void registerMouseHover(UIEventListener.BoolDelegate mouseHoverCallBack)
        {
            m_mouseHoverCallBack = mouseHoverCallBack;
        }

        /// <summary>
        /// 注册UI上的鼠标按下事件
        /// </summary>
        /// <param name="mousePressCallBack">是否按下回调方法</param>
        public void RegisterEventPressCallBack(UIEventListener.BoolDelegate mousePressCallBack)
        {
            m_mousePressCallBack = mousePressCallBack;
        }

        /// <summary>
        /// 注册UI上的拖动事件
        /// </summary>
        /// <param name="mouseDragCallBack">按下拖动回调方法</param>
        public void RegisterEventDragCallBack(UIEventListener.VectorDelegate mouseDragCallBack)
        {
            m_mouseDragCallBack = mouseDragCallBack;
        }

        /// <summary>
        /// 注册UI上的拖动放下事件
        /// </summary>
        /// <param name="mouseDropCallBack">拖动放下回调方法</param>
        public void RegisterEventDropCallBack(UIEventListener.ObjectDelegate mouseDropCallBack)
        {
            m_mouseDropCallBack = mouseDropCallBack;
        }

        /// <summary>
        /// 进入UI界面
        /// </summary>
        public void EnterScene()
        {
            // Only a fully left panel can enter, so calls made during an entry or while the panel
            // is shown are ignored.
            if (m_status != PanelStatus.ALREADY_LEAVE_SCREEN)
            {
                return;
            }
            // The object must be active for its tweens to update.
            this.gameObject.SetActive(true);
            m_status = PanelStatus.ENTERING_SCREEN;
            // Flags start true and are cleared only for tweens that exist, so CheckFinal waits
            // just for those; with no tweens the CheckFinal call below completes the entry at
            // once.
            m_moveFinal = true;
            m_alphaFinal = true;
            m_scaleFinal = true;
            if (m_tweenScale != null)
            {
                m_scaleFinal = false;
                m_tweenScale.PlayForward();
            }
            if (m_tweenPosition != null)
            {
                m_moveFinal = false;
                m_tweenPosition.PlayForward();
            }
            if (fe != null)
            {
                m_alphaFinal = false;
                fe.PlayForward();
            }
            CheckFinal();
        }

        /// <summary>
        /// 退出场景
        /// </summary>
        public void LeaveScene()
        {
            // Only a fully entered panel can leave, so a call made while it is still entering is
            // dropped.
            if (m_status != PanelStatus.ALREADY_ENTER_SCREEN)
            {
                return;
            }
            // The object stays active while the tweens play in reverse; CheckFinal deactivates it
            // once every reverse tween has reported finished, or at once when there are none.
            this.gameObject.SetActive(true);
            m_status = PanelStatus.LEAVEING_SCREEN;
            m_moveFinal = true;
            m_alphaFinal = true;
            m_scaleFinal = true;
            if (m_tweenScale != null)
            {
                m_tweenScale.PlayReverse();
                m_scaleFinal = false;
            }
            if (m_tweenPosition != null)
            {
                m_tweenPosition.PlayReverse();
                m_moveFinal = false;
            }
            if (fe != null)
            {
                fe.PlayReverse();
                m_alphaFinal = false;
            }
            CheckFinal();
        }

        /// <summary>
        /// 获取动画曲线
        /// </summary>
        protected virtual AnimationCurve getScaleCurve()
        {
            // A fresh curve is built and cached in m_scaleCurve on every call; time runs from 0 to
            // 1 and the value overshoots past 1, dips below it and settles at 1.
            m_scaleCurve = new AnimationCurve(new Keyframe(0, 0f),
                                            new Keyframe(0.433f, 1.06f),
                                            new Keyframe(0.587f, 0.973f),
                                            new Keyframe(0.732f, 1.014f),
                                            new Keyframe(0.88f, 1.001f),
                                            new Keyframe(1f, 1f));
            return m_scaleCurve;
        }

        /// <summary>
        /// 获取动画曲线
        /// </summary>
        protected virtual AnimationCurve getAlphaCurve()
        {
            // Null means no custom alpha curve; subclasses override this to supply one.
            return null;
        }

        /// <summary>
        /// 移动完成
        /// </summary>
        /// <param name="tweenPosition">移动组件</param>
        protected virtual void CallMoveTween(TweenPosition tweenPosition)
        {
            // Each of the three finish handlers marks only its own tween done and lets CheckFinal
            // decide whether the transition is over; an override that skips the base call leaves
            // its flag false and the panel stuck in ENTERING_SCREEN or LEAVEING_SCREEN.
            m_moveFinal = true;
            CheckFinal();
        }

        /// <summary>
        /// 缩放完成
        /// </summary>
        /// <param name="tweenScale">缩放组件</param>
        protected virtual void CallScaleTween(TweenScale tweenScale)
        {
            m_scaleFinal = true;
            CheckFinal();
        }

        /// <summary>
        /// 透明动画完成
        /// </summary>
        /// <param name="tweenAlpha">透明动画组件</param>
        protected virtual void CallAlphaTween(TweenAlpha tweenAlpha)
        {
            m_alphaFinal = true;
            CheckFinal();
        }

        /// <summary>
        /// 检查是否结束
        /// </summary>
        private void CheckFinal()
        {
            // Runs at the start of each transition and after every tween finishes; the status
            // advances only once all three flags are true.
            if (m_moveFinal && m_scaleFinal && m_alphaFinal)
            {
                if (m_status == PanelStatus.ENTERING_SCREEN)
                {
                    m_status = PanelStatus.ALREADY_ENTER_SCREEN;
                }
                if (m_status == PanelStatus.LEAVEING_SCREEN)
                {
                    // Leaving ends inactive and in ALREADY_LEAVE_SCREEN, which is the state the
                    // next EnterScene requires.
                    m_status = PanelStatus.ALREADY_LEAVE_SCREEN;
                    this.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 设置移动动画
        /// </summary>
        /// <param name="offsetX">X轴偏移量</param>
        /// <param name="offsetY">Y轴偏移量</param>
        /// <param name="duration">动画时长</param>
        /// <param name="method">动画方法</param>
        /// <returns>true:执行移动动态  false：不执行</returns>
        protected virtual bool SetMoveTween(ref float offsetX, ref float offsetY, ref float duration, ref UITweener.Method method)
        {
            // The base returns false, so no position tween is created unless a subclass overrides
            // this and writes the offset, duration and method through the ref parameters.
            return false;
        }
        /// <summary>
        /// 设置透明动画
        /// </summary>
        /// <param name="startAlpha">开始透明度</param>
        /// <param name="endAlpha">结束透明度</param>
        /// <param name="duration">动画时长</param>
        /// <param name="method">动画方法</param>
        /// <returns>true:执行动画 false：不执行</returns>
        protected virtual bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            // Returning true makes Start build a TweenAlpha from startAlpha to endAlpha with
            // whatever duration and method are left in the ref parameters.
            return false;
        }
        /// <summary>
        /// 设置缩放动画
        /// </summary>
        /// <param name="scaleX">X轴缩放比例</param>
        /// <param name="scaleY">Y轴缩放比例</param>
        /// <param name="duration">动画时长</param>
        /// <param name="method">动画方法</param>
        /// <returns>true:执行缩放动态  false：不执行</returns>
        protected virtual bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            // Returning true makes Start build a TweenScale that starts at scaleX and scaleY and
            // ends at the object's current localScale.
            return false;
        }


        /// <summary>
        /// 添加交互事件
        /// </summary>
        /// <param name="gameObject">对象</param>
        public void AddClick(GameObject gameObject)
        {
            // A listener is added only if missing; all five handlers are then assigned rather than
            // added, so any handlers set earlier on that listener are replaced by this panel's
            // routing.
            if (gameObject.GetComponent<UIEventListener>() == null)
            {
                gameObject.AddComponent<UIEventListener>();
            }
            UIEventListener.Get(gameObject).onClick = EventClick;
            UIEventListener.Get(gameObject).onHover = EventHover;
            UIEventListener.Get(gameObject).onPress = EventPress;
            UIEventListener.Get(gameObject).onDrag = EventDrag;
            UIEventListener.Get(gameObject).onDrop = EventDrop;
        }

        //单击
        private void EventClick(GameObject go)
        {
            // The subclass hook runs first, then the registered callback if one is set; the other
            // four Event methods follow the same order.
            OnClick(go);
            if (m_mouseClickCallBack != null)
            {
                m_mouseClickCallBack(go);
            }
        }

        //划过
        private void EventHover(GameObject go, bool state)
        {
            OnHover(go, state);
            if (m_mouseHoverCallBack != null)
            {
                m_mouseHoverCallBack(go, state);
            }
        }

        //鼠标按下
        private void EventPress(GameObject go, bool state)
        {
            OnPress(go, state);
            if (m_mousePressCallBack != null)
            {
                m_mousePressCallBack(go, state);
            }
        }

        //按下拖动
        private void EventDrag(GameObject go, Vector2 delta)
        {
            OnDrag(go, delta);
            if (m_mouseDragCallBack != null)
            {
                m_mouseDragCallBack(go, delta);
            }
        }
        /// <summary>
        /// 拖动放下
        /// </summary>
        private void EventDrop(GameObject go, GameObject draggedObject)
        {
            OnDrop(go, draggedObject);
            if (m_mouseDropCallBack != null)
            {
                m_mouseDropCallBack(go, draggedObject);
            }
        }

        /// <summary>
        /// 点击
        /// </summary>
        protected virtual void OnClick(GameObject go) { }

        /// <summary>
        /// 鼠标滑动
        /// </summary>
        protected virtual void OnHover(GameObject go, bool bState) { }

        /// <summary>
        /// 鼠标按下
        /// </summary>
        protected virtual void OnPress(GameObject go,bool state) { }

        /// <summary>
        /// 按下拖动
        /// </summary>
        protected virtual void OnDrag(GameObject go, Vector2 delta) { }

        /// <summary>
        /// 拖动放下
        /// </summary>
        protected virtual void OnDrop(GameObject go, GameObject draggedObject) { }

        /// <summary>
        /// 隐藏UI
        /// </summary>
        public virtual void HideUI()
        {
            // Deactivates first, then fires the close callback once and clears it, so a later
            // HideUI or DestroyUI does not repeat it until Call_Close is set again.
            this.gameObject.SetActive(false);
            if (call_Close != null)
            {
                call_Close();
                call_Close = null;
            }
        }
        /// <summary>
        /// 显示UI
        /// </summary>
        /// <param name="objEx">额外参数</param>
        public virtual void ShowUI(object objEx = null)
        {
            // The base ignores objEx; it exists for overrides to use.
            this.gameObject.SetActive(true);
        }
        /// <summary>
        /// 销毁UI
        /// </summary>
        public virtual void DestroyUI()
        {
            // Fires and clears the close callback before the GameObject is destroyed.
            if (call_Close != null)
            {
                call_Close();
                call_Close = null;
            }
            Destroy(this.gameObject);
        }


        /// <summary>
        /// 计算UI界面已经打开的被动发起的次数，（动态）
        /// </summary>
        public int openTimes = 0;

        /// <summary>
        /// 播放一个ui的打开或者关闭动画
        /// </summary>
        /// <param name="type">0：打开ui动画，1：关闭ui动画</param>
        /// <param name="callBackName">type为1时这个值有效，表示动画结束后调用这个方法</param>
        public void PlayUIOpenVClose(int type = 0, string callBackName = "HideUI")
        {
            // Type 0 plays the open clip; any other type plays the close clip and invokes
            // callBackName on this object by name after UIManager.closeUITime seconds.
            GameObject temp = this.gameObject;
            if (temp != null)
            {
                Animation anima = temp.GetComponent<Animation>();
                if (anima)
                {
                    if (type == 0)
                    {
                        // Alpha is reset to 1 so a panel faded out earlier is visible during the
                        // open animation.
                        UIPanel uip = temp.GetComponent<UIPanel>();
                        if (uip != null)
                        {
                            uip.alpha = 1;
                        }
                        anima.clip = anima.GetClip("BY_UI_panel_chuxian");
                        // If the Animation lacks the open clip, it is loaded through
                        // AssetUtil.GetAsset and registered under the same name, so later opens
                        // find it with GetClip.
                        if (anima.clip == null)
                        {
                            object obj = PokerCommon.Util.AssetUtil.GetAsset(0, "Common/eff/BY_UI_panel_chuxian", true);
                            if (obj != null)
                            {
                                anima.clip = obj as AnimationClip;
                                anima.AddClip(anima.clip, "BY_UI_panel_chuxian");
                            }
                        }
                        if (anima.clip != null)
                        {
                            anima.Play();
                        }
                        return;
                    }
                    else
                    {
                        anima.clip = anima.GetClip("BY_UI_xiaoshi");
                        anima.Play();
                        Invoke(callBackName, UIManager.closeUITime);
                        return;
                    }
                }
            }
            // Without an Animation component there is nothing to wait for, so a close with a
            // non-empty callBackName invokes it with no delay; an open, or any type other than 0
            // and 1, does nothing here.
            if (type == 1 && !string.IsNullOrEmpty(callBackName))
            {
                Invoke(callBackName, 0f);
            }
        }

        public static bool CheckIsUIShowState(BY_BasePanel basePanel)
        {
            // Uses activeSelf, so a panel whose own object is active counts as shown even when a
            // parent is inactive; Unity's null check also treats a destroyed panel as not shown.
            if (basePanel == null || basePanel.gameObject == null || !basePanel.gameObject.activeSelf)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 是否设置过View中的字段值
        /// </summary>
        private bool isHaveSetFieldValue;
        /// <summary>
        /// Chooses SetFieldValueNew over SetFieldValue; because binding runs only once, it has to
        /// be set before Awake, for example in the Inspector, to take effect.
        /// </summary>
        public bool isUserFieldValueNew = false;//是否使用新方法

        /// <summary>
        /// 激活界面上已经失效的动态效果
        /// </summary>
        /// <param name="transform">面板</param>
        public void ActiveTransformTweens(Transform transform)
        {
            // Only disabled tweens are rewound and re-enabled, so ones still running are left
            // alone; GetComponentsInChildren without true also covers the transform itself but
            // skips inactive objects.
            TweenPosition[] arrTweenPos = transform.GetComponentsInChildren<TweenPosition>();
            for (int i = 0; i < arrTweenPos.Length; i++)
            {
                if (arrTweenPos[i].enabled == false)
                {
                    arrTweenPos[i].ResetToBeginning();
                    arrTweenPos[i].enabled = true;
                }
            }
            TweenAlpha[] arrTweenAlpha = transform.GetComponentsInChildren<TweenAlpha>();
            for (int i = 0; i < arrTweenAlpha.Length; i++)
            {
                if (arrTweenAlpha[i].enabled == false)
                {
                    arrTweenAlpha[i].ResetToBeginning();
                    arrTweenAlpha[i].enabled = true;
                }
            }
            TweenScale[] arrTweenScale = transform.GetComponentsInChildren<TweenScale>();
            for (int i = 0; i < arrTweenScale.Length; i++)
            {
                if (arrTweenScale[i].enabled == false)
                {
                    arrTweenScale[i].ResetToBeginning();
                    arrTweenScale[i].enabled = true;
                }
            }
        }

        /// <summary>
        /// 激活宫格动画
        /// </summary>
        /// <param name="transform">面板</param>
        /// <param name="col">列数</param>
        /// <param name="delay">延时</param>
        public void ActiveGridAnimation(Transform transform, int col, float delay)
        {
            // Items are staggered by row as delay = 0.1 × (i / col) + delay with integer division;
            // with col 3 and delay 0.2, items 0 to 2 start at 0.2 s, 3 to 5 at 0.3 s and 6 to 8 at
            // 0.4 s. col must be non-zero or the division throws, and rows follow the order
            // GetComponentsInChildren returns.
            TweenPosition[] arrTweenPos = transform.GetComponentsInChildren<TweenPosition>();
            for (int i = 0; i < arrTweenPos.Length; i++)
            {
                arrTweenPos[i].delay = 0.1f * (i / col) + delay;
                arrTweenPos[i].ResetToBeginning();
                arrTweenPos[i].enabled = true;
            }

            // Alpha tweens get the same per-row delays and, like the position tweens, are
            // restarted whether or not they were running.
            TweenAlpha[] arrTweenAlpha = transform.GetComponentsInChildren<TweenAlpha>();
            for (int i = 0; i < arrTweenAlpha.Length; i++)
            {
                arrTweenAlpha[i].delay = 0.1f * (i / col) + delay;
                arrTweenAlpha[i].ResetToBeginning();
                arrTweenAlpha[i].enabled = true;
            }
        }
    }
}
