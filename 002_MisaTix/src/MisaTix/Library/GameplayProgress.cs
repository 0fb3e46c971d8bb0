/*
 * Declares GameplayProgress in MisaTix.Library; the class has no members.
 */
using MisaTix.Library.Entities;

namespace MisaTix.Library
{
    public class GameplayProgress
    {
    }
}
