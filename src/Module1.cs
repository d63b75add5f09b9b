/*
 * Declares the native interface of Module1: static fields pinned at fixed addresses for each app
 * domain, and extern methods that call KERNEL32, the C runtime, native C++ exports and the hidapi
 * library. None of these members has a managed body, so every call goes straight into unmanaged
 * code using the calling convention set on its declaration. Argument types, widths and order must
 * therefore match the native function exactly. The hidapi members follow an enumerate-or-open,
 * use, then free-or-close sequence around native pointers. The stream members all work on the same
 * `_iobuf` handle, which is the C runtime FILE structure.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using std;
using b.Progress;

internal partial class Module1 {
    /// <summary>
    /// FixedAddressValueType pins this static for the life of the app domain, so native code can be
    /// given its address and the address stays valid. Each app domain gets its own copy of the
    /// field, not one shared copy per process.
    /// </summary>
    [FixedAddressValueType]
    internal static int aad;
    [FixedAddressValueType]
    internal static State aag;
    [FixedAddressValueType]
    internal static bool aai;
    [FixedAddressValueType]
    internal static State aal;
    [FixedAddressValueType]
    internal static int aan;
    [FixedAddressValueType]
    internal static State aaq;
    [FixedAddressValueType]
    internal static State aat;
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// A pointer to a slot of native function pointers, each taking no arguments and returning
    /// nothing. Pointer arithmetic on it steps by IntPtr.Size, for example 4 bytes per slot in a
    /// 32-bit process. Pinning keeps the field itself at one address, so native code can read and
    /// write it through that address.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// An untyped native pointer. Pointer-typed fields like this one are only allowed in unsafe
    /// code.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* abn;
    [FixedAddressValueType]
    internal static int abo;

    /// <summary>
    /// Reverses EncodePointer: given a value that EncodePointer returned in this process, it gives
    /// back the original pointer. A value that was never encoded decodes to an unrelated pointer.
    /// The ReliabilityContract states that the call succeeds without corrupting state, which is
    /// what lets it run inside a constrained execution region.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DllImport("KERNEL32.dll", ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* Ptr);

    /// <summary>
    /// Returns an encoded form of Ptr tied to the current process; DecodePointer must be applied
    /// before the pointer is used. ExactSpelling stops the runtime from probing for A or W suffixed
    /// names, since KERNEL32 exports this function only under the plain name.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DllImport("KERNEL32.dll", ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* EncodePointer(void* Ptr);

    /// <summary>
    /// ThisCall passes p0 as the object pointer of a native C++ member function, in the ECX
    /// register on x86. SetLastError makes the marshaler save the Win32 last-error value right
    /// after the call returns, where Marshal.GetLastWin32Error can read it.
    /// </summary>
    [DllImport("??1_Container_base@std@@QAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bij(_Container_base0* p0);

    [DllImport("?id@_Locinfo@std@@1U_Locinfo_id@2@A", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe locale.id* bik(locale.id* p0, uint p1);

    /// <summary>
    /// The @ prefix lets the C# keyword new be used as a method name. size is a uint, the width of
    /// size_t in a 32-bit process, so a request above 4,294,967,295 bytes cannot be expressed.
    /// </summary>
    [DllImport("??2@YAPAXI@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(uint size);

    [DllImport("__CxxQueryExceptionSize", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("__CxxDetectRethrow", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

    [DllImport("__CxxThrowException@8", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// Returns sqrt(p0*p0 + p1*p1) without overflowing on the squares. For example, _hypot(3, 4) is
    /// 5, and _hypot(1e200, 1e200) is about 1.414e200 even though 1e200 squared is beyond the range
    /// of double.
    /// </summary>
    [DllImport("_hypot", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern double _hypot(double p0, double p1);

    [DllImport("__CxxUnregisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    /// <summary>
    /// Unlike new, delete is not a C# keyword, so it needs no @ prefix. block carries no size: the
    /// pointer alone identifies what is released.
    /// </summary>
    [DllImport("??3@YAXPAX@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* block);

    [DllImport("__CxxExceptionFilter", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("??1_Winit@std@@QAE@XZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bil(void* p0);

    [DllImport("__CxxRegisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    /// <summary>
    /// Copies count bytes from src to dest and returns dest. Unlike memcpy, it gives the correct
    /// result when the ranges overlap; moving bytes 0 to 9 of a buffer to positions 2 to 11 keeps
    /// the original values. count is a uint, so one call copies at most 4 GiB minus 1 byte.
    /// </summary>
    [DllImport("memmove", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* dest, void* src, uint count);

    [DllImport("__ExceptionPtrCopy", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);

    [DllImport("??_Gbad_cast@std@@UAEPAXI@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bim(sbyte* p0);

    [DllImport("??_Gios_base_Init@std@@UAEPAXI@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bin(sbyte* p0);

    [DllImport("??4exception@std@@QAEAAV01@ABV01@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe exception* bio(exception* p0, exception* p1);

    [DllImport("??1exception@std@@UAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bip(exception* p0);

    [DllImport("?_Id_cnt@id@locale@std@@0HA@4HA", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void biq();

    [DllImport("?_Nomemory@std@@YAPADH@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bir(int p0);

    [DllImport("?_Nomemory@std@@YAPBDH@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bis(int p0);

    [DllImport("??1_Container_base0@std@@QAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void biu(_Container_base0* p0, _Container_base0* p1);

    [DllImport("?_Getcat@id@locale@std@@QAEIPAPBVfacet@23@PBV423@@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint biv(locale.id* p0);

    /// <summary>
    /// MarshalAs U1 reads the native one-byte bool. The default bool marshaling would read a 4-byte
    /// Win32 BOOL and include three bytes that are not part of the result.
    /// </summary>
    [DllImport("?always_noconv@codecvt_base@std@@QBE_NXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool always_noconv(codecvt_base* converter);

    /// <summary>
    /// Uses the same one-byte bool return marshaling as always_noconv, for the same reason.
    /// </summary>
    [DllImport("?Init@ios_base@std@@SAXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool bix(ios_base* p0);

    [DllImport("?_Xbad_alloc@std@@YAXXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void biy(cd* p0);

    [DllImport("?_Xlength_error@std@@YAXPBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void biz(cl* p0);

    /// <summary>
    /// p2 is marshaled as one byte, so true goes out as 1 and false as 0, instead of as a 4-byte
    /// BOOL.
    /// </summary>
    [DllImport("?_Xout_of_range@std@@YAXPBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bja(cl* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("??0ios_base@std@@IAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bjb(bo* p0);

    /// <summary>
    /// p2 is a long, a 64-bit integer on both sides of the call, unlike the uint sizes used
    /// elsewhere in this class.
    /// </summary>
    [DllImport("??0ios_base@std@@IEAA@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bo* bjc(bo* p0, sbyte* p1, long p2);

    [DllImport("?width@ios_base@std@@QEBA_JXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long bjd(bo* p0);

    /// <summary>
    /// Has the same eight-parameter shape as bjf below. Each sbyte** parameter lets the native call
    /// write a pointer back, so it must point at writable storage that holds a pointer.
    /// </summary>
    [DllImport("?do_unshift@codecvt_base@std@@QBEHAAHPAD1AAPAD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int bje(cc* p0, int* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

    [DllImport("?do_encoding@codecvt_base@std@@QBEHXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int bjf(cc* p0, int* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

    /// <summary>
    /// Returns a native pointer to a zero-terminated byte string. Marshal.PtrToStringAnsi or new
    /// string(sbyte*) reads it up to the first zero byte and produces a managed string.
    /// </summary>
    [DllImport("?what@?$_Generic_error_category@V?$_System_error_category@VYTAppMain@?A0x23e62f6c@@@?A0x23e62f6c@@@@@std@@UBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bjg(cd* p0);

    [DllImport("?what@?$_Generic_error_category@V?$_System_error_category@VYTApp@?A0x23e62f6c@@@?A0x23e62f6c@@@@@std@@UBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bjh(cd* p0);

    /// <summary>
    /// Same signature as bjg; only the entry point differs, and the same goes for the other
    /// what-style imports below.
    /// </summary>
    [DllImport("?what@?$_Generic_error_category@Vio_errc@std@@@std@@UBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bji(cd* p0);

    [DllImport("?what@?$_Generic_error_category@Vio_errc@iostream@std@@@iostream@std@@UBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bjj(cd* p0);

    [DllImport("?what@?$_Generic_error_category@Vfuture_errc@std@@@std@@UBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bjk(cd* p0);

    [DllImport("?what@?$_Generic_error_category@Vfuture_errc@future_errc@std@@@future_errc@std@@UBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bjl(cd* p0);

    [DllImport("?what@?$_Generic_error_category@W4_Condition_error_codes@concurrency@@@concurrency@@UBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bjm(cd* p0);

    [DllImport("?what@?$_Generic_iostream_error_category@Vio_errc@std@@@std@@UBEPBDXZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bjn(cd* p0);

    /// <summary>
    /// p2 is marshaled as a single byte, 1 for true and 0 for false.
    /// </summary>
    [DllImport("??0?$_SCL_SECURE_ALWAYS_VALIDATE@$00@std@@QAE@HPADH@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bjo(cl* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("??1?$_SCL_SECURE_ALWAYS_VALIDATE@$00@std@@QAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe cl* bjp(cl* p0);

    [DllImport("??1ios_base@std@@UAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bo* bjq(bo* p0, cd* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

    [DllImport("?do_out@codecvt_base@std@@QBEHAAHPBD1AAPBDPAD3AAPAD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int bjr(cc* p0, int* p1, sbyte* p2, sbyte* p3, sbyte** p4);

    [DllImport("?message@?$_Generic_error_category@V?$_System_error_category@VYTAppMain@?A0x23e62f6c@@@?A0x23e62f6c@@@@@std@@UBE?AV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@2@H@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe cd* bjs(cd* p0);

    [DllImport("?_System_error@std@@YAXABVsystem_error@1@PBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bjt(cd* p0, sbyte* p1, sbyte* p2, sbyte* p3);

    [DllImport("??0locale@std@@QAE@_KV01@H@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bju(cd* p0);

    /// <summary>
    /// Overloads the bju above by parameter list. Each overload binds its own entry point through
    /// its DllImport, so the argument types at a call site decide which native function runs.
    /// </summary>
    [DllImport("??1locale@std@@QAE@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bju(cd* p0, sbyte** p1, sbyte** p2, int* p3, sbyte** p4, sbyte** p5, int* p6);

    [DllImport("?classic@locale@std@@SA?AV12@XZ", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe locale* bjv(cd* p0, locale* p1);

    /// <summary>
    /// facet is a pointer to a pointer, so the native call can store a facet pointer into the
    /// caller's variable as well as returning a uint.
    /// </summary>
    [DllImport("?_Getgloballocale@locale@std@@CAPAV_Locimp@12@XZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint _Getcat(locale.facet** facet, locale* loc);

    /// <summary>
    /// Fills buffer with the status of the file at path, a zero-terminated byte string. It returns
    /// 0 on success, or -1 with errno set when the path does not exist or cannot be read. The 64i32
    /// form stores 64-bit times but a 32-bit size, so a size above 2,147,483,647 bytes does not
    /// fit.
    /// </summary>
    [DllImport("_stat64i32", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _stat64i32(sbyte* path, _stat64i32* buffer);

    /// <summary>
    /// Flushes and closes the stream. The _iobuf pointer must not be used afterwards, even when the
    /// call returns EOF.
    /// </summary>
    [DllImport("fclose", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fclose(_iobuf* p0);

    /// <summary>
    /// Writes p2 items of p1 bytes each from p0 and returns how many whole items were written. A
    /// result below p2 means an error occurred. For example, p1 = 4 and p2 = 3 asks for 12 bytes,
    /// and p1 or p2 of zero writes nothing and returns 0.
    /// </summary>
    [DllImport("fwrite", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint fwrite(void* p0, uint p1, uint p2, _iobuf* p3);

    /// <summary>
    /// Copies p3 bytes from p2 into p0, whose capacity is p1, and returns 0 on success. When p3 is
    /// larger than p1, for example p1 = 8 and p3 = 16, it does not do the copy and returns a
    /// nonzero error code.
    /// </summary>
    [DllImport("memcpy_s", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int memcpy_s(void* p0, uint p1, void* p2, uint p3);

    /// <summary>
    /// Takes the stream's lock for the calling thread so that a series of stream calls is not
    /// interleaved with other threads. Every call must be matched by _unlock_file on the same
    /// stream, or other threads using that stream block indefinitely.
    /// </summary>
    [DllImport("_lock_file", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _lock_file(_iobuf* file);

    /// <summary>
    /// Sets the stream's buffering, and must be called after the stream is opened and before any
    /// other operation on it. A null buffer lets the runtime allocate size bytes itself; the call
    /// returns 0 on success.
    /// </summary>
    [DllImport("setvbuf", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int setvbuf(_iobuf* file, sbyte* buffer, int mode, uint size);

    /// <summary>
    /// Restores a position that fgetpos stored earlier on the same stream. p1 points at the 64-bit
    /// fpos_t value, which is why it is a long*. Returns 0 on success.
    /// </summary>
    [DllImport("fsetpos", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fsetpos(_iobuf* p0, long* p1);

    /// <summary>
    /// Opens a C file for a file buffer. The C++ open mode (in 1, out 2, ate 4, app 8, trunc 16,
    /// binary 32) chooses the fopen mode. Returns null when the file does not open.
    /// </summary>
    [DllImport("?_Fiopen@std@@YAPAU_iobuf@@PBDHH@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe _iobuf* _Fiopen(sbyte* filename, int mode, int prot);

    /// <summary>
    /// Does not return: it reports the runtime error numbered p0 and ends the process.
    /// </summary>
    [DllImport("_amsg_exit@4", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _amsg_exit(int p0);

    [DllImport("Sleep@4", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint milliseconds);

    /// <summary>
    /// Moves the stream position by the 64-bit offset p1, measured from origin p2 (0 is the start,
    /// 1 the current position, 2 the end), so offsets past 2 GiB work. Returns 0 on success and
    /// nonzero on failure, and a successful seek clears the end-of-file flag.
    /// </summary>
    [DllImport("_fseeki64", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _fseeki64(_iobuf* p0, long p1, int p2);

    /// <summary>
    /// Returns the next byte as a value from 0 to 255, or EOF (-1) at end of file or on error. The
    /// int return type is what keeps byte 0xFF (255) distinct from EOF.
    /// </summary>
    [DllImport("fgetc", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fgetc(_iobuf* file);

    /// <summary>
    /// Writes any buffered output of the stream to the file. Returns 0, or EOF on a write error.
    /// </summary>
    [DllImport("fflush", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fflush(_iobuf* p0);

    /// <summary>
    /// Stores the stream's current position in the 64-bit value at p1, for a later fsetpos. Returns
    /// 0 on success.
    /// </summary>
    [DllImport("fgetpos", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fgetpos(_iobuf* p0, long* p1);

    /// <summary>
    /// When the object is not of the target type and p4 is zero, it returns null rather than
    /// raising an exception.
    /// </summary>
    [DllImport("__RTDynamicCast", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);

    /// <summary>
    /// Bound to the hidapi library by its DllImport.
    /// PreserveSig passes the int return through as-is, and no marshaling is
    /// applied to the pointers. Returns the byte count written or -1. The first byte of the buffer
    /// is the report ID, so a 64-byte report is sent as 65 bytes.
    /// </summary>
    [DllImport("hidapi", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int hid_write(hid_device_* device, byte* data, uint length);

    /// <summary>
    /// Writes the serial number as wide characters into p1, at most p2 characters including the
    /// terminator; C# char is 2 bytes, which matches wchar_t on Windows. Returns 0 on success and
    /// -1 on error. The hidapi imports do not set SetLastError, so Marshal.GetLastWin32Error
    /// reveals nothing about their failures.
    /// </summary>
    [DllImport("hidapi", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int hid_get_serial_number_string(hid_device_* p0, char* p1, uint p2);

    /// <summary>
    /// Pushes ch back so the next fgetc returns it, and returns ch on success or EOF on failure.
    /// Passing EOF as ch pushes nothing back, and only one pushed-back character is guaranteed.
    /// </summary>
    [DllImport("ungetc", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ungetc(int ch, _iobuf* file);

    /// <summary>
    /// Opens the first device that matches vendorId and productId, or the one with a matching
    /// serial number when serialNumber is non-null. Returns null on failure. Each non-null handle
    /// must later be passed to hid_close exactly once.
    /// </summary>
    [DllImport("hidapi", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe hid_device_* hid_open(ushort vendorId, ushort productId, char* serialNumber);

    /// <summary>
    /// Releases the lock taken by _lock_file, and must follow a _lock_file call by the same thread
    /// on the same stream.
    /// </summary>
    [DllImport("_unlock_file", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _unlock_file(_iobuf* file);

    /// <summary>
    /// Closes a handle returned by hid_open. The pointer must not be used afterwards, and that
    /// includes passing it to hid_close a second time.
    /// </summary>
    [DllImport("hidapi", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void hid_close(hid_device_* p0);

    [DllImport("__iob_func", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe _iobuf* bjx(sbyte* p0, int p1, int p2);

    [DllImport("?_Init@locale@std@@CAPAV_Locimp@12@_N@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe locale._Locimp* bjy();

    [DllImport("__acrt_errno_map_os_error", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void bjz(int p0);

    [DllImport("__acrt_errno_from_os_error", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void bka(int p0);

    [DllImport("bkb", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bkb(sbyte* p0);

    [DllImport("??0bad_cast@std@@AAE@PBD@Z", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bad_cast* bkc(bad_cast* p0, sbyte* p1);

    /// <summary>
    /// Writes ch converted to unsigned char, so 0x141 is written as 0x41. Returns the byte written,
    /// or EOF on error.
    /// </summary>
    [DllImport("fputc", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fputc(int ch, _iobuf* file);

    /// <summary>
    /// Frees the whole linked list returned by hid_enumerate, so it must be given the head pointer.
    /// No entry may be read after this call.
    /// </summary>
    [DllImport("hidapi", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void hid_free_enumeration(hid_device_info* p0);

    /// <summary>
    /// Returns a linked list of devices that match vendor p0 and product p1, where 0 for either
    /// value matches anything; (0, 0) lists every HID device. Returns null when nothing matches.
    /// The list must be released with hid_free_enumeration.
    /// </summary>
    [DllImport("hidapi", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe hid_device_info* hid_enumerate(ushort p0, ushort p1);

    /// <summary>
    /// Has no DllImport: the Unmanaged implementation flag alone marks its body as unmanaged code,
    /// rather than binding it to a library export.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// Sets the value used for stack buffer-overrun checks. It must run before any function guarded
    /// by that check returns, because a function that started under a different value would fail
    /// its check.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    /// <summary>
    /// Runs the registered exit handlers and flushes the streams, but unlike exit it returns and
    /// the process keeps running.
    /// </summary>
    [DllImport("_cexit", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("__FrameUnwindFilter", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Ends the process abnormally and never returns. By default it calls abort.
    /// </summary>
    [DllImport("terminate", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();
}
