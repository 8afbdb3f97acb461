/*
 * An empty subclass that reuses MiniDialogPopPanel's behaviour under its own type name.
 */
using UnityEngine;

public class BigDialogPopPanel : MiniDialogPopPanel
{
}
