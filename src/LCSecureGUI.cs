/*
 * Window for the LCSecure app, using GUIBase's animation unchanged.
 */
using UnityEngine;

public class LCSecureGUI : GUIBase {

}
