/*
 * Declares the shared enumerations for element and opening kinds, permissions, read and user
 * states, section shapes and user roles, with warning 1591 (missing XML documentation) suppressed
 * around them and restored after.
 */
#pragma warning disable 1591

namespace DBService
{
    public enum ElementCategory
    {
        Beam,
        Column,
        Wall,
        Slab
    }

    public enum ElementType
    {
        Rac,
        Rst,
        Rme
    }

    public enum OpeningType
    {
        Rst,
        Rme
    }

    public enum Permission
    {
        View = 0,
        Create = 1,
        Remove = 2,
        Edit = 3,
        Admin = 4,
    }

    public enum ReadStatus
    {
        Unread,
        Readed,
    }

    public enum SectionType
    {
        Rect,
        Arc,
    }

    public enum TypeEnum
    {
        /// <summary>
        /// Numbering starts at 1, so default(TypeEnum), which is 0, matches no named member.
        /// </summary>
        OU = 1,
        USER = 2,
    }

    public enum UserStatus
    {
        Unregistered,
        Registered,
        Overtime
    }

    public enum UserType
    {
        ArchEngineer,
        MEPEngineer,
        StructureEngineer
    }
}

#pragma warning restore 1591
