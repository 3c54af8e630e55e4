/*
 * Abstract base for screens that adds nothing to ZenveVio's UIScreenBase.
 */
using UnityEngine;
using ZenveVio;

public abstract class UIScreen : UIScreenBase {}
