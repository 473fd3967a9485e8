/*
 * Factory contract creating the plain and Jallavik visitors, both typed as IVisitor.
 */
namespace Arcface.VisitorPattern.FactoryPattern
{
    public interface ICreateVisitorFactory
    {
        IVisitor createVisitorForArc();

        IVisitor createJallavikVisitorForArc();

    }
}
