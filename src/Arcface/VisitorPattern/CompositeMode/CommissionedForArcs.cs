/*
 * Wires an RGB and infrared camera pair to a frame reader. A JallavikOpenCvCameraElm and a
 * JallavikOpenCvCameraVisitor are taken from the factory singletons, and every handler receives
 * both frames. Setting the camera models also creates the two captures, so the devices are opened
 * when the object is constructed. The read thread starts only on accept, and Dispose stops the
 * cameras and clears the handlers.
 */
using Arcface.VisitorPattern.CameraElm;
using Arcface.VisitorPattern.FactoryPattern;
using OpenCvSharp;
using System;
using System.Threading;

namespace Arcface.VisitorPattern.CompositeMode
{
    public class CommissionedForArcs : ICommissioned<Action<Mat, Mat>>, IDisposable
    {
        private JallavikOpenCvCameraElm cameraElm = (JallavikOpenCvCameraElm)CreateElmFactoryForArc.Instance.createJallavikCameraElmForArc();
        private JallavikOpenCvCameraVisitor cameraVisitor = (JallavikOpenCvCameraVisitor)CreateVisitorFactoryForArc.Instance.createJallavikVisitorForArc();



        public CommissionedForArcs(CvCameraModel cameraModelRGB, CvCameraModel cameraModelIR)
        {
            this.setCvCameraModel(cameraModelRGB, cameraModelIR);
        }
        public void setCvCameraModel(CvCameraModel cameraModelRGB, CvCameraModel cameraModelIR)
        {
            this.cameraElm.cameraModelRGB = cameraModelRGB;
            this.cameraElm.cameraModelIR = cameraModelIR;

            // createVideoCapture does nothing while captures exist. Calling this method again only
            // replaces the models, and they take effect after a stopCapture.
            this.cameraElm.createVideoCapture();
        }

        public IOpenCvCameraElm accept()
        {
            cameraElm.accept(this.cameraVisitor);

            return this.cameraElm;
        }

        public ICommissioned<Action<Mat, Mat>> combination(Action<Mat, Mat> t)
        {

            // This is the same lock the read thread holds while invoking handlers, so adding a
            // handler waits until the current frame pair has been delivered.
            Monitor.Enter(this.cameraVisitor);

            this.cameraVisitor.imageArrivedMat += t;

            Monitor.Exit(this.cameraVisitor);
            return this;
        }

        public void Dispose()
        {
            if (this.cameraElm != null)
            {
                //停止摄像头
                this.cameraElm.stopCapture();
                this.cameraElm = null;
            }

            if (this.cameraVisitor != null)
            {
                this.cameraVisitor.imageArrivedMat = null;
            }
        }

        /// <summary>
        /// Dispose may run twice, once from code and once from here. The first run sets cameraElm
        /// to null, so the second skips the stop.
        /// </summary>
        ~CommissionedForArcs()
        {
            this.Dispose();
        }
    }
}
