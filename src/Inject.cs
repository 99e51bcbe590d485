/*
 * Attribute for properties, once per property and inherited, with an optional name object that
 * stays null without an argument.
 */
using System;

/// <summary>
/// 自动将实例自动注入被此标签标记的属性中。
/// <para>可添加一个参数来区分同类型的多个管理器。</para>
/// </summary>
[AttributeUsage(AttributeTargets.Property,AllowMultiple = false,Inherited = true)]
public class Inject : Attribute
{
    public Inject()
    {
    }

    public Inject(object n)
    {
        name = n;
    }

    public object name { get; set; }
}
