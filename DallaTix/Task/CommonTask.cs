/*
 * Base for units of work run through one Work call, where a derived task performs its whole
 * operation.
 */
namespace DallaTix.Task
{
    abstract class CommonTask
    {
        public abstract void Work();
    }
}
