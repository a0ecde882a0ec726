// Stand-in for the product's core runtime library i3core (i3core-w32r-1-1.dll), of which the log viewer (002)
// calls only the managed-host init and fini. The reader stand-in needs no process-wide set-up, so both are empty.
#define E extern "C" __attribute__((visibility("default")))
E void i3core_managed_init() {}
E void i3core_managed_fini() {}
