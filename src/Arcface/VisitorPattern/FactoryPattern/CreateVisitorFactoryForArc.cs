/*
 * Singleton factory for frame visitors that returns a new single-camera or dual-camera visitor on
 * each call. Callers cast the result to the concrete type they need.
 */
using Arcface.VisitorPattern.CameraElm;

namespace Arcface.VisitorPattern.FactoryPattern
{
    public class CreateVisitorFactoryForArc : ICreateVisitorFactory
    {
        private CreateVisitorFactoryForArc()
        {

        }

        public static CreateVisitorFactoryForArc Instance = new CreateVisitorFactoryForArc();
        public IVisitor createVisitorForArc()
        {
            return new OpenCvCameraVisitor();
        }

        public IVisitor createJallavikVisitorForArc()
        {
            return new JallavikOpenCvCameraVisitor();
        }
    }
}
