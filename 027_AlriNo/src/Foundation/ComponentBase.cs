/*
 * Declares a base class with empty initialize and release hooks.
 */
namespace Foundation
{
    class ComponentBase
    {
        protected void OnInitialize()
        {

        }

        protected void OnRelease()
        {

        }


    }
}
