// The start: plays Unity's part of loading scenes and feeding input.
// Registers a builder for each scene the scripts name, loads "Init", and plays the input script read from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadScene("Init");
        Engine.Run(Console.In);
    }
}
