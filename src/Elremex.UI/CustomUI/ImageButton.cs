/*
 * A Button subclass that carries an optional Command object and exposes the Selectable control
 * style as a property.
 */
using System.Windows.Forms;

namespace Elremex.UI.CustomUI
{
    /// <summary>
    /// 图片按钮：背景图即按钮，可设置是否可获得焦点
    /// </summary>
    public class ImageButton : Button
    {
        /// <summary>
        /// 绑定的命令（可为空）
        /// </summary>
        public object Command { get; set; }

        /// <summary>
        /// Reads and writes ControlStyles.Selectable directly; setting it to false stops the button
        /// from receiving focus.
        /// </summary>
        public bool Selectable
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }
    }
}
