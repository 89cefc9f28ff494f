/*
 * Holds a country's name, set once at construction.
 */
using UnityEngine;

public class Country
{
  private string name;

  public Country(string name) {
    this.name = name;
  }
}
