/*
 * Describes one action button offered to the operator, with its label, callback flag, verification
 * flag and whether clicking closes the popup.
 */
namespace Elremex.Camera
{
    public class CameraOperationModel
    {
        public CameraOperationModel()
        {
            this.clickClose = true;
        }
        /// <summary>
        /// 显示给操作员的名称
        /// </summary>
        public string buttonName { get; set; }

        public string callbackFlag { get; set; }

        public bool requestVerify { get; set; }

        /// <summary>
        /// 点击完成后 是否关闭弹出框 默认true
        /// </summary>
        public bool clickClose;
    }
}
