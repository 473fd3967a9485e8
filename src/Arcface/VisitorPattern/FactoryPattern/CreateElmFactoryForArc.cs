/*
 * Singleton factory for camera elements. One method returns a single-camera OpenCvCameraElm, the
 * other an RGB and infrared JallavikOpenCvCameraElm. Both are built with parameterless
 * constructors, so no device is opened yet.
 */
using Arcface.VisitorPattern.CameraElm;

namespace Arcface.VisitorPattern.FactoryPattern
{
    public class CreateElmFactoryForArc : ICreateElmFactory
    {
        private CreateElmFactoryForArc()
        {

        }

        public static CreateElmFactoryForArc Instance = new CreateElmFactoryForArc();
        public IOpenCvCameraElm createCameraElmForArc()
        {
            return new OpenCvCameraElm();
        }

        public IOpenCvCameraElm createJallavikCameraElmForArc()
        {
            return new JallavikOpenCvCameraElm();
        }
    }
}
