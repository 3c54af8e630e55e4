/*
 * Registers a serialized-property provider for each type in a fixed list drawn from
 * CodeStage.AntiCheat, Lean.Touch, UnityEngine.UI, WhiteCat and the global namespace. Every class
 * is empty, so all of its behaviour comes from SerializedPropertyProvider<T>. The
 * SerializedPropertyProvider attribute above each class names the same type that the class passes
 * as T, and the two must stay in step. The classes share no state and need no call order. Adding a
 * type takes one more attribute-and-class pair that follows the same naming and ordering pattern.
 */
using Ludiq;
using UnityEngine;

namespace Ludiq.Generated.PropertyProviders
{
	/// <summary>
	/// Eleven providers cover the ObscuredTypes wrappers, from ObscuredBool through
	/// ObscuredVector3. Each class name is the full type name with dots turned into underscores and
	/// PropertyProvider_ in front. For example, CodeStage.AntiCheat.ObscuredTypes.ObscuredBool
	/// becomes PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredBool.
	/// </summary>
	[SerializedPropertyProvider(typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredBool))]
	public class PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredBool : SerializedPropertyProvider<CodeStage.AntiCheat.ObscuredTypes.ObscuredBool>
	{
	}

	[SerializedPropertyProvider(typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble))]
	public class PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredDouble : SerializedPropertyProvider<CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble>
	{
	}

	[SerializedPropertyProvider(typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat))]
	public class PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredFloat : SerializedPropertyProvider<CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat>
	{
	}

	[SerializedPropertyProvider(typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt))]
	public class PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredInt : SerializedPropertyProvider<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>
	{
	}

	[SerializedPropertyProvider(typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredLong))]
	public class PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredLong : SerializedPropertyProvider<CodeStage.AntiCheat.ObscuredTypes.ObscuredLong>
	{
	}

	[SerializedPropertyProvider(typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredShort))]
	public class PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredShort : SerializedPropertyProvider<CodeStage.AntiCheat.ObscuredTypes.ObscuredShort>
	{
	}

	[SerializedPropertyProvider(typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredString))]
	public class PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredString : SerializedPropertyProvider<CodeStage.AntiCheat.ObscuredTypes.ObscuredString>
	{
	}

	[SerializedPropertyProvider(typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredUInt))]
	public class PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredUInt : SerializedPropertyProvider<CodeStage.AntiCheat.ObscuredTypes.ObscuredUInt>
	{
	}

	[SerializedPropertyProvider(typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredULong))]
	public class PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredULong : SerializedPropertyProvider<CodeStage.AntiCheat.ObscuredTypes.ObscuredULong>
	{
	}

	[SerializedPropertyProvider(typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredVector2))]
	public class PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredVector2 : SerializedPropertyProvider<CodeStage.AntiCheat.ObscuredTypes.ObscuredVector2>
	{
	}

	[SerializedPropertyProvider(typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredVector3))]
	public class PropertyProvider_CodeStage_AntiCheat_ObscuredTypes_ObscuredVector3 : SerializedPropertyProvider<CodeStage.AntiCheat.ObscuredTypes.ObscuredVector3>
	{
	}

	/// <summary>
	/// The global:: prefix makes EventDelegate resolve from the global namespace, not from a
	/// same-named type the enclosing Ludiq namespaces might hold. The prefix is dropped from the
	/// class name, which gives PropertyProvider_EventDelegate.
	/// </summary>
	[SerializedPropertyProvider(typeof(global::EventDelegate))]
	public class PropertyProvider_EventDelegate : SerializedPropertyProvider<global::EventDelegate>
	{
	}

	[SerializedPropertyProvider(typeof(global::IntegerAnimCurve))]
	public class PropertyProvider_IntegerAnimCurve : SerializedPropertyProvider<global::IntegerAnimCurve>
	{
	}

	/// <summary>
	/// Nested types are written as Outer.Inner, and both parts go into the class name.
	/// LeanFingerDown, LeanFingerSet, LeanFingerTap, LeanFingerTrail, LeanFingerUp and
	/// LeanSelectable each declare their own LeanFingerEvent. Only the outer name keeps those six
	/// attributes and class names apart.
	/// </summary>
	[SerializedPropertyProvider(typeof(Lean.Touch.LeanFingerDown.LeanFingerEvent))]
	public class PropertyProvider_Lean_Touch_LeanFingerDown_LeanFingerEvent : SerializedPropertyProvider<Lean.Touch.LeanFingerDown.LeanFingerEvent>
	{
	}

	[SerializedPropertyProvider(typeof(Lean.Touch.LeanFingerHeld.FingerEvent))]
	public class PropertyProvider_Lean_Touch_LeanFingerHeld_FingerEvent : SerializedPropertyProvider<Lean.Touch.LeanFingerHeld.FingerEvent>
	{
	}

	[SerializedPropertyProvider(typeof(Lean.Touch.LeanFingerSet.LeanFingerEvent))]
	public class PropertyProvider_Lean_Touch_LeanFingerSet_LeanFingerEvent : SerializedPropertyProvider<Lean.Touch.LeanFingerSet.LeanFingerEvent>
	{
	}

	[SerializedPropertyProvider(typeof(Lean.Touch.LeanFingerSwipe.FingerEvent))]
	public class PropertyProvider_Lean_Touch_LeanFingerSwipe_FingerEvent : SerializedPropertyProvider<Lean.Touch.LeanFingerSwipe.FingerEvent>
	{
	}

	[SerializedPropertyProvider(typeof(Lean.Touch.LeanFingerTap.LeanFingerEvent))]
	public class PropertyProvider_Lean_Touch_LeanFingerTap_LeanFingerEvent : SerializedPropertyProvider<Lean.Touch.LeanFingerTap.LeanFingerEvent>
	{
	}

	[SerializedPropertyProvider(typeof(Lean.Touch.LeanFingerTrail.LeanFingerEvent))]
	public class PropertyProvider_Lean_Touch_LeanFingerTrail_LeanFingerEvent : SerializedPropertyProvider<Lean.Touch.LeanFingerTrail.LeanFingerEvent>
	{
	}

	[SerializedPropertyProvider(typeof(Lean.Touch.LeanFingerUp.LeanFingerEvent))]
	public class PropertyProvider_Lean_Touch_LeanFingerUp_LeanFingerEvent : SerializedPropertyProvider<Lean.Touch.LeanFingerUp.LeanFingerEvent>
	{
	}

	[SerializedPropertyProvider(typeof(Lean.Touch.LeanMultiTap.IntEvent))]
	public class PropertyProvider_Lean_Touch_LeanMultiTap_IntEvent : SerializedPropertyProvider<Lean.Touch.LeanMultiTap.IntEvent>
	{
	}

	[SerializedPropertyProvider(typeof(Lean.Touch.LeanSelectable.LeanFingerEvent))]
	public class PropertyProvider_Lean_Touch_LeanSelectable_LeanFingerEvent : SerializedPropertyProvider<Lean.Touch.LeanSelectable.LeanFingerEvent>
	{
	}

	[SerializedPropertyProvider(typeof(global::PropertyReference))]
	public class PropertyProvider_PropertyReference : SerializedPropertyProvider<global::PropertyReference>
	{
	}

	/// <summary>
	/// PurchaseTutorial supplies two separate nested types, TutorialStep and TutorialUIRef. One
	/// outer type can contribute several entries, and each nested type needs its own attribute and
	/// class.
	/// </summary>
	[SerializedPropertyProvider(typeof(global::PurchaseTutorial.TutorialStep))]
	public class PropertyProvider_PurchaseTutorial_TutorialStep : SerializedPropertyProvider<global::PurchaseTutorial.TutorialStep>
	{
	}

	[SerializedPropertyProvider(typeof(global::PurchaseTutorial.TutorialUIRef))]
	public class PropertyProvider_PurchaseTutorial_TutorialUIRef : SerializedPropertyProvider<global::PurchaseTutorial.TutorialUIRef>
	{
	}

	[SerializedPropertyProvider(typeof(global::TweenGroupController.TweenGroup))]
	public class PropertyProvider_TweenGroupController_TweenGroup : SerializedPropertyProvider<global::TweenGroupController.TweenGroup>
	{
	}

	/// <summary>
	/// EventTrigger.TriggerEvent and the UI event types below it, such as Button.ButtonClickedEvent
	/// and Slider.SliderEvent, are UnityEvent subclasses. Each concrete subclass is registered by
	/// its own exact type rather than through a shared base.
	/// </summary>
	[SerializedPropertyProvider(typeof(UnityEngine.EventSystems.EventTrigger.TriggerEvent))]
	public class PropertyProvider_UnityEngine_EventSystems_EventTrigger_TriggerEvent : SerializedPropertyProvider<UnityEngine.EventSystems.EventTrigger.TriggerEvent>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.AnimationTriggers))]
	public class PropertyProvider_UnityEngine_UI_AnimationTriggers : SerializedPropertyProvider<UnityEngine.UI.AnimationTriggers>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.Button.ButtonClickedEvent))]
	public class PropertyProvider_UnityEngine_UI_Button_ButtonClickedEvent : SerializedPropertyProvider<UnityEngine.UI.Button.ButtonClickedEvent>
	{
	}

	/// <summary>
	/// ColorBlock, Navigation and SpriteState are structs, while the event types beside them are
	/// classes. The generic base therefore accepts both, so its type parameter can carry neither a
	/// class nor a struct constraint.
	/// </summary>
	[SerializedPropertyProvider(typeof(UnityEngine.UI.ColorBlock))]
	public class PropertyProvider_UnityEngine_UI_ColorBlock : SerializedPropertyProvider<UnityEngine.UI.ColorBlock>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.Dropdown.DropdownEvent))]
	public class PropertyProvider_UnityEngine_UI_Dropdown_DropdownEvent : SerializedPropertyProvider<UnityEngine.UI.Dropdown.DropdownEvent>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.Dropdown.OptionDataList))]
	public class PropertyProvider_UnityEngine_UI_Dropdown_OptionDataList : SerializedPropertyProvider<UnityEngine.UI.Dropdown.OptionDataList>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.FontData))]
	public class PropertyProvider_UnityEngine_UI_FontData : SerializedPropertyProvider<UnityEngine.UI.FontData>
	{
	}

	/// <summary>
	/// InputField contributes two entries, OnChangeEvent and SubmitEvent, which sit next to each
	/// other because entries are sorted by full type name.
	/// </summary>
	[SerializedPropertyProvider(typeof(UnityEngine.UI.InputField.OnChangeEvent))]
	public class PropertyProvider_UnityEngine_UI_InputField_OnChangeEvent : SerializedPropertyProvider<UnityEngine.UI.InputField.OnChangeEvent>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.InputField.SubmitEvent))]
	public class PropertyProvider_UnityEngine_UI_InputField_SubmitEvent : SerializedPropertyProvider<UnityEngine.UI.InputField.SubmitEvent>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.MaskableGraphic.CullStateChangedEvent))]
	public class PropertyProvider_UnityEngine_UI_MaskableGraphic_CullStateChangedEvent : SerializedPropertyProvider<UnityEngine.UI.MaskableGraphic.CullStateChangedEvent>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.Navigation))]
	public class PropertyProvider_UnityEngine_UI_Navigation : SerializedPropertyProvider<UnityEngine.UI.Navigation>
	{
	}

	/// <summary>
	/// Entries run in case-insensitive alphabetical order of the full type name, which is why
	/// Scrollbar comes before ScrollRect. A new entry should be placed by the same rule so the list
	/// stays easy to search.
	/// </summary>
	[SerializedPropertyProvider(typeof(UnityEngine.UI.Scrollbar.ScrollEvent))]
	public class PropertyProvider_UnityEngine_UI_Scrollbar_ScrollEvent : SerializedPropertyProvider<UnityEngine.UI.Scrollbar.ScrollEvent>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.ScrollRect.ScrollRectEvent))]
	public class PropertyProvider_UnityEngine_UI_ScrollRect_ScrollRectEvent : SerializedPropertyProvider<UnityEngine.UI.ScrollRect.ScrollRectEvent>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.Slider.SliderEvent))]
	public class PropertyProvider_UnityEngine_UI_Slider_SliderEvent : SerializedPropertyProvider<UnityEngine.UI.Slider.SliderEvent>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.SpriteState))]
	public class PropertyProvider_UnityEngine_UI_SpriteState : SerializedPropertyProvider<UnityEngine.UI.SpriteState>
	{
	}

	[SerializedPropertyProvider(typeof(UnityEngine.UI.Toggle.ToggleEvent))]
	public class PropertyProvider_UnityEngine_UI_Toggle_ToggleEvent : SerializedPropertyProvider<UnityEngine.UI.Toggle.ToggleEvent>
	{
	}

	/// <summary>
	/// The WhiteCat entries mix the FSM, root and Tween namespaces. They still sort as one block:
	/// FSM, then SerializableClassWithEditor, then Tween.
	/// </summary>
	[SerializedPropertyProvider(typeof(WhiteCat.FSM.SerializableStackState))]
	public class PropertyProvider_WhiteCat_FSM_SerializableStackState : SerializedPropertyProvider<WhiteCat.FSM.SerializableStackState>
	{
	}

	[SerializedPropertyProvider(typeof(WhiteCat.FSM.SerializableState))]
	public class PropertyProvider_WhiteCat_FSM_SerializableState : SerializedPropertyProvider<WhiteCat.FSM.SerializableState>
	{
	}

	[SerializedPropertyProvider(typeof(WhiteCat.SerializableClassWithEditor))]
	public class PropertyProvider_WhiteCat_SerializableClassWithEditor : SerializedPropertyProvider<WhiteCat.SerializableClassWithEditor>
	{
	}

	/// <summary>
	/// MaterialProperty and its Color, Float, Range, Texture and Vector variants each get a
	/// separate provider. Each of those providers derives directly from SerializedPropertyProvider
	/// and not from one another.
	/// </summary>
	[SerializedPropertyProvider(typeof(WhiteCat.Tween.Interpolator))]
	public class PropertyProvider_WhiteCat_Tween_Interpolator : SerializedPropertyProvider<WhiteCat.Tween.Interpolator>
	{
	}

	[SerializedPropertyProvider(typeof(WhiteCat.Tween.MaterialColorProperty))]
	public class PropertyProvider_WhiteCat_Tween_MaterialColorProperty : SerializedPropertyProvider<WhiteCat.Tween.MaterialColorProperty>
	{
	}

	[SerializedPropertyProvider(typeof(WhiteCat.Tween.MaterialFloatProperty))]
	public class PropertyProvider_WhiteCat_Tween_MaterialFloatProperty : SerializedPropertyProvider<WhiteCat.Tween.MaterialFloatProperty>
	{
	}

	[SerializedPropertyProvider(typeof(WhiteCat.Tween.MaterialProperty))]
	public class PropertyProvider_WhiteCat_Tween_MaterialProperty : SerializedPropertyProvider<WhiteCat.Tween.MaterialProperty>
	{
	}

	[SerializedPropertyProvider(typeof(WhiteCat.Tween.MaterialRangeProperty))]
	public class PropertyProvider_WhiteCat_Tween_MaterialRangeProperty : SerializedPropertyProvider<WhiteCat.Tween.MaterialRangeProperty>
	{
	}

	[SerializedPropertyProvider(typeof(WhiteCat.Tween.MaterialTextureProperty))]
	public class PropertyProvider_WhiteCat_Tween_MaterialTextureProperty : SerializedPropertyProvider<WhiteCat.Tween.MaterialTextureProperty>
	{
	}

	[SerializedPropertyProvider(typeof(WhiteCat.Tween.MaterialVectorProperty))]
	public class PropertyProvider_WhiteCat_Tween_MaterialVectorProperty : SerializedPropertyProvider<WhiteCat.Tween.MaterialVectorProperty>
	{
	}
}
