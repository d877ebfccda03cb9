/*
 * The communication hub module of the Network group. Nothing in the program talks to it, so the
 * window stays empty and is never present in the module list.
 */
namespace Main
{
    public class RCHForm : Controls.Containers.BaseForm
    {
    }
}
