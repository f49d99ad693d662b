/*
 * Adds nothing to BaseADHandler, so every call uses the base no-op defaults.
 */
using UnityEngine;

public class GoogleADHandler : BaseADHandler
{
}
