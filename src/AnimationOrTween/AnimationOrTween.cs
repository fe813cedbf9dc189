/*
 * Declares option enums for triggering and playing animations or tweens; no logic lives here.
 * Direction and DisableCondition both use signed values, with -1 for the reverse case, 0 for the
 * neutral case and 1 for forward.
 */
using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// 触发类型
    /// </summary>
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
    /// <summary>
    /// 动画触发条件
    /// </summary>
    public enum DisableCondition
    {
        DisableAfterReverse=-1,
        DoNotDisable,
        DisableAfterForward,
    }//条件参照物 可以说是在执行forward动画后
    /// <summary>
    /// 可操作性条件
    /// </summary>
    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
        IgnoreDisabledState,
    }
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
  
}
