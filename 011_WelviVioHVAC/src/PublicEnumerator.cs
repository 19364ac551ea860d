namespace WelviVio.HVAC
{
    /// <summary>
    /// View sets the commands hand to BradaDor.ListViewNeed: 2 lists the plans, 3D and elevation
    /// views. ListViewNeed has no 3D-only list, so Only3DView (any other value) gets the plans.
    /// </summary>
    public static class PublicEnumerator
    {
        public const int AllViewCanDrawHVAC = 2;
        public const int Only3DView = 3;
    }
}
