namespace ModelLibrary.Helpers.CustomerContainers
{
    /// <summary>
    /// Container of one customer's units. The first commit's files name it only through the
    /// alias CustomerContainer in ISensorTagAccessAndMaintenance.cs and use none of its members,
    /// so it has none here.
    /// </summary>
    public class OneCustomerContainer
    {
    }
}
