/*
 * Reads frames from an RGB and infrared capture pair on a new background thread and hands each
 * pair to the imageArrivedMat handlers. The loop runs while the element reports open, reusing one
 * Mat per camera and applying the element's rotateType to both. It pauses about 20 ms between
 * reads. Handlers run on this thread and receive the same Mats each time, so they must be done
 * with them before returning.
 */
using System;
using System.Threading;
using OpenCvSharp;
using AlandCommon;

namespace Arcface.VisitorPattern.CameraElm
{
    public class JallavikOpenCvCameraVisitor : IVisitor
    {

        public Action<Mat, Mat> imageArrivedMat;
        public void visit(OpenCvCameraElm elm)
        {
            throw new NotSupportedException();
        }

        public void visit(JallavikOpenCvCameraElm elm)
        {

            new Thread(new ThreadStart(() =>
            {
                using (Mat readMatRGB = new Mat())
                {
                    using (Mat readMatIR = new Mat())
                    {
                        // The loop ends once stopCapture clears the captures and isOpened turns
                        // false. Both Mats are disposed when it exits.
                        while (elm != null && elm.isOpened)
                        {
                            elm.CaptureRGB?.Read(readMatRGB);
                            elm.CaptureIR?.Read(readMatIR);

                            // A pair is delivered only when both reads produced data. Locking the
                            // visitor here matches combination, which takes the same lock to add
                            // handlers.
                            if (!readMatRGB.Empty() && !readMatIR.Empty())
                            {
                                Monitor.Enter(this);

                                if (imageArrivedMat != null)
                                {
                                    imageArrivedMat(ImageUtils.mirrorMap(readMatRGB, elm.rotateType), ImageUtils.mirrorMap(readMatIR, elm.rotateType));
                                }
                                Monitor.Exit(this);
                            }
                            // Used here as a roughly 20 ms pause between reads.
                            Cv2.WaitKey(20);
                        }
                    }
                }
            })).Start();
        }
    }
}
