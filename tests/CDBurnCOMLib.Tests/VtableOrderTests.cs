using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using CDBurnCOMLib;
using Xunit;

public class VtableOrderTests
{
    [Fact]
    public void BurnerMethodsTakeVtableSlotsInDispIdOrder()
    {
        // Managed calls reach the dual interface through its vtable, one slot a method in
        // declaration order; the server's slots follow its DispIds.
        MethodInfo[] methods = typeof(IBurningWraper).GetMethods();
        int[] bySlot = methods.OrderBy(m => Marshal.GetComSlotForMethodInfo(m))
            .Select(m => m.GetCustomAttribute<DispIdAttribute>().Value).ToArray();

        Assert.Equal(bySlot.OrderBy(id => id).ToArray(), bySlot);
    }
}
