/*
 * Result of one detection: the engine's feature vector, the face box in the visible image and the
 * matching infrared box, which is Empty when none is found.
 */
using System.Drawing;

namespace Aland.Media.Face
{
    /// <summary>
    /// 检测到的人脸：特征值、人脸位置、红外画面中的人脸位置
    /// </summary>
    public class FaceModel
    {
        public float[] data { get; set; }
        public Rectangle rectangle { get; set; }
        public Rectangle liveRect { get; set; }
    }
}
