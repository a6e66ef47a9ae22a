/*
 * Creates musicians through the generic entity factory, adding no behaviour.
 */
using UnityEngine;
using YOLO;

public class MusicianFactory : EntityFactory<Musician>
{
}
