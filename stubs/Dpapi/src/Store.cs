// Stand-in for the DPAPI wrapper Interop.Dpapi: which key protects the data.
namespace Interop.Dpapi
{
    public enum Store { USE_MACHINE_STORE = 1, USE_USER_STORE }
}
