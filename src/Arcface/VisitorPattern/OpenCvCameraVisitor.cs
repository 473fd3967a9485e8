/*
 * Reads frames from a single OpenCvCameraElm on a new background thread. Each non-empty frame goes
 * to the imageArrivedMat handlers after the element's rotateType is applied. One Mat is reused for
 * every frame, so handlers get the same object each time and must not keep it past their call.
 * Dual-camera elements are rejected with NotSupportedException.
 */
using System;
using System.Threading;
using OpenCvSharp;
using AlandCommon;
using Arcface.VisitorPattern.CameraElm;

namespace Arcface.VisitorPattern
{
    public class OpenCvCameraVisitor : IVisitor
    {

        public Action<Mat> imageArrivedMat;
        public void visit(OpenCvCameraElm elm)
        {

            new Thread(new ThreadStart(() =>
            {
                using (Mat readMat = new Mat())
                {
                    while (elm.isOpened)
                    {
                        // Reading under the element's lock keeps stopCapture from disposing the
                        // capture in the middle of a Read. The null-conditional covers the capture
                        // having been cleared since isOpened was checked.
                        lock (elm)
                        {
                            elm.Capture?.Read(readMat);
                        }

                        if (!readMat.Empty())
                        {
                            Monitor.Enter(this);
                            if (imageArrivedMat != null)
                            {

                                imageArrivedMat(ImageUtils.mirrorMap(readMat,elm.rotateType));
                            }
                            Monitor.Exit(this);
                        }

                        Cv2.WaitKey(20);
                    }
                }
            })).Start();
        }


        public void visit(Arcface.VisitorPattern.CameraElm.JallavikOpenCvCameraElm elm)
        {
            throw new NotSupportedException();
        }
    }
}
