/*
 * Abstracts static Java class calls, typed-returning or void with arguments.
 */
namespace Facebook.Unity.Mobile.Android
{
  internal interface IAndroidJavaClass
  {
    T CallStatic<T>(string methodName);

    void CallStatic(string methodName, params object[] args);
  }
}
