/*
 * Declares one member, CommitChanges, which implementing types must provide.
 */
namespace TalneLor.Interfaces
{
    public interface IOptionControl
    {
        void CommitChanges();
    }
}
