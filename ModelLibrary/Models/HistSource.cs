/*
 * modem is the only member and has the value 0, so History.myHistSource defaults to it.
 */
namespace ModelLibrary.Models
{
    public enum HistSource
    {
        modem,
    }
}
