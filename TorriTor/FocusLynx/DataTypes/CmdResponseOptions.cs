/*
 * Defines five enum members, SET through END, valued 0 to 4 in declared order.
 */
namespace FocusLynx.DataTypes
{
    public enum CmdResponseOptions
    {
        SET,
        M,
        HALTED,
        H,
        END
    }
}
