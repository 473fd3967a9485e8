/*
 * Ties one single-camera OpenCvCameraElm to one OpenCvCameraVisitor, both taken from the factory
 * singletons when the object is built. combination adds a frame handler to the visitor under its
 * lock. accept opens the camera and starts the visitor's read thread. Dispose stops the camera and
 * drops all handlers, and the finalizer calls Dispose as well.
 */
using System;
using Arcface.VisitorPattern;
using Arcface.VisitorPattern.FactoryPattern;
using OpenCvSharp;
using System.Threading;
using System.Runtime.ExceptionServices;
using System.Security;
using AlandCommon;

namespace Arcface.VisitorPattern.CompositeMode
{
    public class CommissionedForArc : ICommissioned<Action<Mat>>, IDisposable
    {
        /// <summary>
        /// The casts hold because these factory methods construct exactly these concrete classes.
        /// </summary>
        private OpenCvCameraElm cameraElm = (OpenCvCameraElm)CreateElmFactoryForArc.Instance.createCameraElmForArc();
        private OpenCvCameraVisitor cameraVisitor = (OpenCvCameraVisitor)CreateVisitorFactoryForArc.Instance.createVisitorForArc();
        public CommissionedForArc()
        {

        }

        ~CommissionedForArc()
        {
            this.Dispose();
        }
        /// <summary>
        /// Only stores the model. The device is opened later by accept, through createVideoCapture,
        /// which applies the model's width and height.
        /// </summary>
        public CommissionedForArc(CvCameraModel cameraModel)
        {
            this.setCvCameraModel(cameraModel);
        }

        public IOpenCvCameraElm accept()
        {
            cameraElm.accept(this.cameraVisitor);

            return this.cameraElm;
        }

        public ICommissioned<Action<Mat>> combination(Action<Mat> t)
        {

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
                // After Dispose, cameraElm is null, so accept or setCvCameraModel on this object
                // throws a NullReferenceException.
                this.cameraElm = null;
            }

            if (this.cameraVisitor != null)
            {
                this.cameraVisitor.imageArrivedMat = null;
            }
        }

        public void setCvCameraModel(CvCameraModel cameraModel)
        {
            this.cameraElm.cameraModel = cameraModel;
        }


    }


}
