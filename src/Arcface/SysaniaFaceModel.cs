/*
 * Carries one detected face: a float feature vector, its face rectangle, a count, the source
 * bitmap and a liveness rectangle, all as settable properties with no checks.
 */
using System.Drawing;

namespace Arcface
{
    public class SysaniaFaceModel
    {
        public SysaniaFaceModel()
        {

        }

        /// <summary>
        /// Sets only data, rectangle and faceCount; bitmap and liveRect stay null and an empty
        /// Rectangle until assigned.
        /// </summary>
        public SysaniaFaceModel(float[] data, Rectangle rectangle, int count)
        {
            this.data = data;
            this.rectangle = rectangle;
            faceCount = count;
        }
        /// <summary>
        /// 人脸特征
        /// </summary>
        public float[] data { get; set; }

        /// <summary>
        /// 人脸框
        /// </summary>
        public Rectangle rectangle { get; set; }

        /// <summary>
        /// 识别照片中人脸面积
        /// </summary>
        public int faceCount { get; set; }

        /// <summary>
        /// 原图
        /// </summary>
        public Bitmap bitmap { get; set; }

        /// <summary>
        /// 活体位置
        /// </summary>
        public Rectangle liveRect { get; set; }
    }
}
