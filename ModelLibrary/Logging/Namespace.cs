// Namespace imported by ReceiveDataHandler.cs and ReceivedMsgContainer.cs; none of the first commit's files uses a type of it, so it declares none.
namespace ModelLibrary.Logging
{
}
