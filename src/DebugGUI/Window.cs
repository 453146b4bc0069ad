/*
 * Holds a list of DebugGUI controls and, on every IMGUI pass, draws them in list order through
 * Draw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DebugGUI
{
    /// <summary>
    /// Draws its controls with IMGUI while visible.
    /// </summary>
    public class Window : MonoBehaviour
    {
        private List<Control> _controls = new List<Control>();

        public List<Control> controls { get { return _controls; } }

        /// <summary>
        /// Defaults to false, so nothing is drawn until a caller sets it.
        /// </summary>
        public bool visible;

        void OnGUI()
        {
            if (!visible)
            {
                return;
            }
            foreach (var control in _controls)
            {
                control.Draw();
            }
        }
    }
}
